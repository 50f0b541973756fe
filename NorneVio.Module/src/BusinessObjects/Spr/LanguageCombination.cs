/*
 * A persistent pairing of a source and a target Language, whose display strings are built on every
 * read by joining the two sides with " => ". Name follows the current user's code-display setting,
 * ShortName always prefers codes, and NameL1 to NameL3 pass the localized names through. The
 * unnamed associations expose every dependent object that points at a pair. On delete, the
 * RuleIsReferenced checks below run before the transaction, and only if they pass does OnDeleting
 * detach the translation memories.
 */
using System;
using System.Linq;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.CV;

namespace NorneVio.Module.BusinessObjects.Spr
{
    // With InvertResult = true, each RuleIsReferenced makes delete validation fail while any
    // object of the given type points at this pair through the named property. For example, one
    // TranslationJob whose LanguageCombination is this pair blocks the delete. TranslationMemory
    // has no rule here and is unlinked in OnDeleting instead.
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [XafDisplayName("Language pair")]
    [XafDefaultProperty("Name")]
    [DefaultProperty("Name")]
    [FriendlyKeyProperty("Name")]

    [RuleIsReferenced("IsRf.LanguageCombination.ContractorDefaultPrice", DefaultContexts.Delete, typeof(ContractorDefaultPrice), "LanguageCombination", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.LanguageCombination.ContractorLanguage", DefaultContexts.Delete, typeof(ContractorLanguage), "Language", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRf.LanguageCombination.DefaultPrice", DefaultContexts.Delete, typeof(DefaultPrice), "LanguageCombination", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRf.LanguageCombination.CustomerDefaultRate", DefaultContexts.Delete, typeof(CustomerDefaultRate), "LanguageCombination", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRf.LanguageCombination.TranslationJob", DefaultContexts.Delete, typeof(TranslationJob), "LanguageCombination", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRf.LanguageCombination.QuoteItem", DefaultContexts.Delete, typeof(QuoteItem), "Language", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRf.LanguageCombination.User", DefaultContexts.Delete, typeof(User), "DefaultLanguageCombination", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
	[RuleIsReferenced("IsRef_Language_UserLanguage", DefaultContexts.Delete, typeof(UserLanguage), "LanguagePair", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

	public class LanguageCombination : EntityBase
    {

		private Language _fLanguageSource;

		// The two different association names keep source and target as separate relations, each
		// with its own collection on Language.
		[Association("LanguageCombination1-Language")]
		[XafDisplayName("Source language")]
		public Language LanguageSource
		{
			get
			{
				return this._fLanguageSource;
			}
			set
			{

				// SetPropertyValue stores the value and raises XPO change notification, which
				// keeps the association collections on Language in step.
				SetPropertyValue<Language>("LanguageSource", ref _fLanguageSource, value);

			}
		}

		private Language _fLanguageTarget;

		[Association("LanguageCombination2-Language")]
		[XafDisplayName("Target language")]
		public Language LanguageTarget
		{
			get
			{
				return this._fLanguageTarget;
			}
			set
			{
				SetPropertyValue<Language>("LanguageTarget", ref _fLanguageTarget, value);
			}
		}

		// Read-only and computed on each get, so it is not stored, and the same pair can read
		// differently for users with different settings.
		public string Name
		{
			get
			{
				String NameSource = "";
				String NameTarget = "";

				if (LanguageSource != null)
				{
					// Each side is decided on its own. With codes on, a source whose Iso2 is "en"
					// and a target with a blank Iso2 named "German" give "en => German". If a side
					// is null it adds nothing, so " => German".
					if (SessionParametersUser.ShowLanguagePairsAsCodes && !Helpers.Helpers.IsNullOrWhiteSpace(LanguageSource.Iso2))
					{
						NameSource = LanguageSource.Iso2;
					}
					else
					{
						NameSource = LanguageSource.Name;
					}

				}
				if (LanguageTarget != null)
				{
					if (SessionParametersUser.ShowLanguagePairsAsCodes && !Helpers.Helpers.IsNullOrWhiteSpace(LanguageTarget.Iso2))
					{
						NameTarget = LanguageTarget.Iso2;
					}
					else
					{
						NameTarget = LanguageTarget.Name;
					}
				}

				return NameSource + " => " + NameTarget;
			}
		}

		// Hidden from every view. There is no fallback to codes, so a null side or a null NameL1
		// yields an empty part in the result.
		[XafDisplayName("Name localized 1")]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDashboards(false)]
		[VisibleInDetailView(false)]
		public string NameL1
		{
			get
			{
				String NameSource = "";
				String NameTarget = "";

				if (LanguageSource != null)
				{
					NameSource = LanguageSource.NameL1;
				}
				if (LanguageTarget != null)
				{
					NameTarget = LanguageTarget.NameL1;
				}

				return NameSource + " => " + NameTarget;
			}
		}

		[XafDisplayName("Name localized 2")]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDashboards(false)]
		[VisibleInDetailView(false)]
		public string NameL2
		{
			get
			{
				String NameSource = "";
				String NameTarget = "";

				if (LanguageSource != null)
				{
					NameSource = LanguageSource.NameL2;
				}
				if (LanguageTarget != null)
				{
					NameTarget = LanguageTarget.NameL2;
				}

				return NameSource + " => " + NameTarget;
			}
		}

		[XafDisplayName("Name localized 3")]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDashboards(false)]
		[VisibleInDetailView(false)]
		public string NameL3
		{
			get
			{
				String NameSource = "";
				String NameTarget = "";

				if (LanguageSource != null)
				{
					NameSource = LanguageSource.NameL3;
				}
				if (LanguageTarget != null)
				{
					NameTarget = LanguageTarget.NameL3;
				}

				return NameSource + " => " + NameTarget;
			}
		}

		// Ignores the user setting. Iso2 upper-cased is used first, then Iso3 upper-cased, then
		// Name. A missing side shows "[N/A]" instead of empty, so a null source with a target
		// whose Iso3 is "fra" gives "[N/A] => FRA".
		[NonPersistent]
		[Browsable(false)]
		public virtual string ShortName
		{
			get
			{
				String NameSource = "[N/A]";
				String NameTarget = "[N/A]";

				if (LanguageSource != null)
				{
					if (!Helpers.Helpers.IsNullOrWhiteSpace(LanguageSource.Iso2))
					{
						NameSource = LanguageSource.Iso2.ToUpper();
					}
					else if (!Helpers.Helpers.IsNullOrWhiteSpace(LanguageSource.Iso3))
					{
						NameSource = LanguageSource.Iso3.ToUpper();
					}
					else
					{
						NameSource = LanguageSource.Name;
					}

				}
				if (LanguageTarget != null)
				{
					if (!Helpers.Helpers.IsNullOrWhiteSpace(LanguageTarget.Iso2))
					{
						NameTarget = LanguageTarget.Iso2.ToUpper();
					}
					else if (!Helpers.Helpers.IsNullOrWhiteSpace(LanguageTarget.Iso3))
					{
						NameTarget = LanguageTarget.Iso3.ToUpper();
					}
					else
					{
						NameTarget = LanguageTarget.Name;
					}
				}

				return NameSource + " => " + NameTarget;
			}
		}


		// Each unnamed Association pairs with the single reference to LanguageCombination on the
		// other class. XPO fills the collection by querying that reference, so the collection is
		// never assigned directly.
		[Association]
		[Browsable(false)]
		public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection
		{
			get
			{
				return GetCollection<ContractorDefaultPrice>("ContractorDefaultPriceCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<ContractorLanguage> ContractorLanguageCollection
		{
			get
			{
				return GetCollection<ContractorLanguage>("ContractorLanguageCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<DefaultPrice> DefaultPriceCollection
		{
			get
			{
				return GetCollection<DefaultPrice>("DefaultPriceCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection
		{
			get
			{
				return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<TranslationJob> TranslationJobCollection
		{
			get
			{
				return GetCollection<TranslationJob>("TranslationJobCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<QuoteItem> QuoteItemCollection
		{
			get
			{
				return GetCollection<QuoteItem>("QuoteItemCollection");
			}
		}

		// The User side of this association is DefaultLanguageCombination, which is the property
		// the User delete rule checks.
		[Association]
		[Browsable(false)]
		public XPCollection<User> UserCollection
		{
			get
			{
				return GetCollection<User>("UserCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<UserLanguage> UserLanguageCollection
		{
			get
			{
				return GetCollection<UserLanguage>("UserLanguageCollection");
			}
		}

		[Association]
		[Browsable(false)]
		public XPCollection<ProzJobPosting> ProzJobPostingCollection
		{
			get
			{
				return GetCollection<ProzJobPosting>("ProzJobPostingCollection");
			}
		}

		// These are the objects OnDeleting detaches instead of blocking the delete.
		[Association]
		[Browsable(false)]
		public XPCollection<TranslationMemory> TranslationMemoryCollection
		{
			get
			{
				return GetCollection<TranslationMemory>("TranslationMemoryCollection");
			}
		}



		// XPO needs this session constructor to create and load instances.
		public LanguageCombination(Session session)
            : base(session)
        {
        }

		// This runs only after the delete rules have passed. Dependent prices, jobs and other
		// linked objects have already blocked the delete by then, so only the memories need
		// handling.
		protected override void OnDeleting()
		{
			base.OnDeleting();

			// ToList takes a copy first. Clearing LanguagePair removes the memory from this
			// association collection, and enumerating the live collection while it shrinks would
			// throw.
			foreach (TranslationMemory itemTranslationMemory in TranslationMemoryCollection.ToList())
			{
				// The memory itself is kept. Only its link to the pair being deleted is cleared.
				itemTranslationMemory.LanguagePair = null;
			}
		}
	}
}

/*
 * Highlights rows in a LanguageCombination list view that sits inside a TranslationJob detail
 * view. The highlighted rows are the combinations made of the job's big translation project's
 * source language paired with each of its target languages. It does this by handling the
 * AppearanceController's rule-collection event and adding one rule whose criteria lists the Ids of
 * the matching combinations. AppearanceRuleLanguage supplies the fixed look of that rule, and the
 * handler fills in only its criteria. When nothing matches, or the view is not nested in a job, no
 * rule is added and rows keep their normal style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Spr
{
    /// <summary>
    /// Controller for language combination, used to style values in data grid
    /// </summary>
    public class LanguageCombinationAppearanceController : ViewController
    {
        private IContainer components;

        /// <summary>
        /// COnstructor
        /// </summary>
        public LanguageCombinationAppearanceController()
        {
            InitializeComponent();

            this.TargetObjectType = typeof(LanguageCombination);

            this.TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            var ac = Frame.GetController<AppearanceController>();
            if (ac != null)
            {
                ac.CollectAppearanceRules += Ac_CollectAppearanceRules;
            }
        }

        /// <summary>
        /// Runs each time the appearance controller collects rules, so the matching set is
        /// recomputed from the job's current project.
        /// </summary>
        private void Ac_CollectAppearanceRules(object sender, CollectAppearanceRulesEventArgs e)
        {
            // Without an object space no combinations can be loaded, so no rule is added.
            if (ObjectSpace == null)
            {
                return;
            }

            // Only nested frames are handled, and nf.ViewItem.View is the view that contains the
            // list. A standalone combination list never gets highlighting.
            if (Frame is NestedFrame nf)
            {
                CompositeView tkView = nf.ViewItem.View;
                if (tkView != null && tkView.CurrentObject != null && tkView.CurrentObject is TranslationJob)
                {
                    TranslationJob tjNested = (TranslationJob)tkView.CurrentObject;
                    if (tjNested.TranslationProjectBig != null)
                    {
                        List<LanguageCombination> lngCombs = new List<LanguageCombination>();
                        // Combinations missing either language are dropped here, so the lambda
                        // below can read both Ids safely.
                        List<LanguageCombination> allCombs = ObjectSpace.GetObjects<LanguageCombination>().Where(x => x.LanguageSource != null && x.LanguageTarget != null).ToList();

                        // A project with no source language leaves lngCombs empty, so no rule is
                        // added.
                        if (tjNested.TranslationProjectBig.SourceLanguage != null)
                        {
                            foreach (BusinessObjects.Spr.Language l in tjNested.TranslationProjectBig.TargetLanguageCollection)
                            {
                                // At most one combination is taken per target language. A target
                                // language with no matching combination is simply skipped, and
                                // languages are compared by Id.
                                LanguageCombination lc = allCombs.FirstOrDefault(x => x.LanguageSource.Id == tjNested.TranslationProjectBig.SourceLanguage.Id && x.LanguageTarget.Id == l.Id);
                                if (lc != null)
                                {
                                    lngCombs.Add(lc);
                                }
                            }

                        }

                        if (lngCombs.Any())
                        {
                            // Example: matches with Ids A and B build the criteria "[Id] In ({A},
                            // {B})", with each Id wrapped in braces.
                            string crit = "[Id] In (";

                            // The counter only decides whether a comma separator goes before the
                            // next Id.
                            int count = 1;
                            foreach (LanguageCombination lngComb in lngCombs)
                            {
                                if (count > 1)
                                {
                                    crit += ", ";
                                }

                                crit += "{" + lngComb.Id + "}";

                                count++;
                            }

                            crit += ")";

                            // The new rule keeps its constructor defaults and gets only the
                            // criteria built above.
                            AppearanceRuleLanguage rule = new AppearanceRuleLanguage();
                            rule.Criteria = crit;

                            e.AppearanceRules.Add(rule);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle view controls created event
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }


        /// <summary>
        /// Handle deactivation
        /// </summary>
        protected override void OnDeactivated()
        {
            var ac = Frame.GetController<AppearanceController>();
            if (ac != null)
            {
                ac.CollectAppearanceRules -= Ac_CollectAppearanceRules;
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }

    /// <summary>
    /// Class used to style appearance rule for languages
    /// </summary>
    public class AppearanceRuleLanguage : IAppearanceRuleProperties
    {
        /// <summary>
        /// This bloks seems to be neccessary to define it for each class implementing this interface, otherwise values are not assigned
        /// </summary>
        public int Priority { get; set; }
        public FontStyle? FontStyle { get; set; }
        public Color? FontColor { get; set; }
        public Color? BackColor { get; set; }
        public ViewItemVisibility? Visibility { get; set; }
        public bool? Enabled { get; set; }
        public string TargetItems { get; set; }
        public string AppearanceItemType { get; set; }
        public string Criteria { get; set; }
        public string Method { get; set; }
        public string Context { get; set; }
        /// <summary>
        /// Has no setter, so it can only be assigned in the constructor.
        /// </summary>
        public Type DeclaringType { get; }


        /// <summary>
        /// The rule declares LanguageCombination as its type and uses "*" to apply to every item of
        /// the row, with a light blue background (224, 239, 252). Priority stays 0, and the font
        /// and visibility settings stay null, so only the background changes.
        /// </summary>
        public AppearanceRuleLanguage() : base()
        {
            DeclaringType = typeof(LanguageCombination);
            TargetItems = "*";
            BackColor = Color.FromArgb(224, 239, 252);
            AppearanceItemType = "ViewItem";
        }
    }
}

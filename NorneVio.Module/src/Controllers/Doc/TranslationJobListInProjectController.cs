/*
 * Adds a "Create jobs" button to the job list shown inside a project. When pressed, it reads the
 * parent project and builds a language pair from the source language to each target language. It
 * creates one job for each pair that has no job yet, copying customer, numbering, currency,
 * scheme, CAT-tool link, term and name from the project. It commits everything in one step and
 * reports the count or the error. The button is shown only if the current user may create
 * TranslationJob objects.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Doc;
using System.ComponentModel;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.Helpers;
using NorneVio.Module.Interfaces;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Templates;

namespace NorneVio.Module.Controllers.Doc
{
	public class TranslationJobListInProjectController : ViewController
	{
		private IContainer components;
		private SimpleAction ProjectCreateJobsAction;

		public TranslationJobListInProjectController()
		{
			InitializeComponent();

			TargetObjectType = typeof(TranslationJob);
			TargetViewType = ViewType.ListView;
			// The controller applies only to the list view with this id, which is the job
			// collection embedded in the project's detail view.
			TargetViewId = "TranslationProject_TranslationJobCollection_ListView";
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// Active is a keyed list of flags, so setting the "Security" key to false hides the
			// action no matter what other keys say, and setting it to true lets them decide.
			if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(ObjectSpace, typeof(TranslationJob), SecurityOperations.Create))
				ProjectCreateJobsAction.Active["Security"] = false;
			else
				ProjectCreateJobsAction.Active["Security"] = true;
		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();
		}

		private void ProjectCreateJobsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			// The project is reached through the frame that hosts the embedded list; outside such
			// a frame there is no parent project, so nothing happens.
			if (!(Frame is NestedFrame))
				return;

			TranslationProject project = (TranslationProject)((NestedFrame)this.Frame).ViewItem.View.CurrentObject;
			if (project == null)
				return;

			// Jobs are created in the parent view's object space so that they are saved together
			// with the project and appear in its collection.
			var objectSpace = ((NestedFrame)this.Frame).ViewItem.View.ObjectSpace;

			if (project.SourceLanguage == null || !project.TargetLanguageCollection.Any())
			{
				Helpers.Helpers.ShowMessage(this.Application, "Please select source and target languages.");
				return;
			}

			int jobCreated = 0;
			foreach (Language lan in project.TargetLanguageCollection)
			{
				// The source language is resolved into this object space so the pair is built from
				// objects of the same space.
				Language sourceLanguage = objectSpace.GetObject<Language>(project.SourceLanguage);
				LanguageCombination languagePair = Helpers.Helpers.CreateLanguagePairIfNotExist(objectSpace, sourceLanguage, lan);

				if (languagePair != null)
				{
					// A job counts as existing when its language pair has the same Id. Example:
					// targets DE and FR with an EN-DE job already present creates only the EN-FR
					// job, so jobCreated ends at 1.
					var currentJob = project.TranslationJobCollection.FirstOrDefault(x => x.LanguageCombination != null && x.LanguageCombination.Id == languagePair.Id);

					if (currentJob == null)
					{
						currentJob = objectSpace.CreateObject<TranslationJob>();
						currentJob.Customer = project.Customer;
						// The customer is assigned first because the number request takes it as an
						// argument.
						currentJob.DocNum = TranslationJob.GetNewNumber(((XPObjectSpace)objectSpace).Session, currentJob.Customer, currentJob.Id);

						currentJob.PONumber = project.PONumber;
						if (currentJob.Customer != null && currentJob.Customer.DefaultCurrency != null)
						{
							// project.Customer is the same object just copied into
							// currentJob.Customer, so the null check above covers it.
							currentJob.Currency = project.Customer.DefaultCurrency;
							currentJob.DetectCurrencyRate();
						}
						currentJob.TranslationProjectBig = project;
						if (currentJob.TranslationProjectBig != null && currentJob.TranslationProjectBig.FuzzyScheme != null)
						{
							currentJob.FuzzyScheme = currentJob.TranslationProjectBig.FuzzyScheme;
						}
						if (!Helpers.Helpers.IsNullOrWhiteSpace(project.GroupShareId))
						{
							currentJob.LinkedCatTool = CATTool.GroupShare;
							currentJob.LinkedCatToolProjectId = project.GroupShareId;
						}
						currentJob.LanguageCombination = languagePair;
						currentJob.Term = project.Term;
						// An empty Guid means no last project manager is recorded, so the contact
						// stays unset.
						if (currentJob.Customer != null && currentJob.Customer.LastPM != Guid.Empty)
						{
							currentJob.CustomerContact = objectSpace.GetObjectByKey<Employee>(currentJob.Customer.LastPM);
						}
						currentJob.Status = ProjectStatus.Processing;
						currentJob.ProjectName = project.ProjectName;
						currentJob.Save();
						jobCreated++;
					}
				}
			}
			// All new jobs are committed at once; if the commit throws, Refresh reloads the space
			// from the database and drops every uncommitted job.
			try
			{
				objectSpace.CommitChanges();
				string localizedMessage = CaptionHelper.GetLocalizedText("Messages\\Project", "CreateJobs");
				// If the localized text has no valid placeholder for the count, Format throws and
				// the unformatted text is shown instead.
				try
				{
					localizedMessage = string.Format(localizedMessage, jobCreated);
				}
				catch
				{ }
				Helpers.Helpers.ShowMessage(this.Application, localizedMessage, InformationType.Success);
			}
			catch (Exception exception)
			{
				objectSpace.Refresh();
				Helpers.Helpers.ShowMessage(this.Application, CaptionHelper.GetLocalizedText("Messages\\Project", "CreateJobsError") + Environment.NewLine + exception.Message, InformationType.Error);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.ProjectCreateJobsAction = new SimpleAction(this.components);
			// 
			// ProjectCreateJobsAction
			// 
			this.ProjectCreateJobsAction.Caption = "Create jobs";
			this.ProjectCreateJobsAction.Category = "ObjectsCreation";
			this.ProjectCreateJobsAction.ConfirmationMessage = null;
			this.ProjectCreateJobsAction.Id = "ProjectCreateJobsAction";
			this.ProjectCreateJobsAction.ImageName = "doc.jobcreate";
			this.ProjectCreateJobsAction.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
			this.ProjectCreateJobsAction.ToolTip = "The system will create an empty job per each project's target language (only if such job does not exist).";
			this.ProjectCreateJobsAction.Execute += new SimpleActionExecuteEventHandler(this.ProjectCreateJobsAction_Execute);
			// 
			// TranslationJobListInProjectController
			// 
			this.Actions.Add(this.ProjectCreateJobsAction);
		}
	}
}

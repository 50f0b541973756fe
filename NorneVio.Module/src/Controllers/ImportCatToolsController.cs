/*
 * Adds a drop-down toolbar action that imports a word-count analysis report, shown on detail views
 * of translation jobs, assignments and quotes. The user picks a tool and a file in a popup, and
 * the chosen tool sends the bytes to a parser. The parser fills a new non-persistent results
 * object with one row per match category and opens it in another popup, tagged with the job,
 * assignment or quote being edited. Trados project packages first ask the user to pick a target
 * language, whose report is then parsed as a plain Trados report. The last tool used is remembered
 * as an app setting.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Xpo;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp.Layout;
using NorneVio.Module.BusinessObjects.Doc;
using CsvHelper;
using NorneVio.Module.Helpers.Analysis;
using NorneVio.Module.Helpers;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.Enums;
using ICSharpCode.SharpZipLib.Core;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.Controllers
{
	public class ImportCatToolsController : ViewController
	{
		/// <summary>
		/// Kept in a field so the popup's accept callback can read the options object the user
		/// filled in.
		/// </summary>
		DetailView importAnalysisFileDetailView;
		private IContainer components;
		public SingleChoiceAction ImportFromCatToolAction;

		public ImportCatToolsController()
		{
			InitializeComponent();
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// A view with no object type info, or of any other type, hides the action; together
			// with the detail-view target set in InitializeComponent, it shows only on detail
			// views of these three types.
			if (View.ObjectTypeInfo != null &&
				(View.ObjectTypeInfo.Type == typeof(TranslationJob) || View.ObjectTypeInfo.Type == typeof(TranslationAssignment) || View.ObjectTypeInfo.Type == typeof(Quote)))
			{
				ImportFromCatToolAction.Active["NotFit"] = true;
			}
			else
			{
				ImportFromCatToolAction.Active["NotFit"] = false;
			}
		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
		}
		protected override void OnDeactivated()
		{
			base.OnDeactivated();
		}

		private void ImportFromCatToolAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
		{
			if (e.SelectedChoiceActionItem.Id == "analysis")
			{
				var objectSpace = Application.CreateObjectSpace();
				var obj = new NPImportCATAnalysisFile();
				// Preselects the tool used last time, falling back to 0 when no setting is stored;
				// the choice is saved back only once a file is accepted.
				obj.CATTool = (CATTool)AppSetting.GetIntValue(ObjectSpace, "AnalysisCATTool", 0);

				importAnalysisFileDetailView = Application.CreateDetailView(objectSpace, obj);
				importAnalysisFileDetailView.ViewEditMode = ViewEditMode.Edit;

				Application.ShowViewStrategy.ShowViewInPopupWindow(importAnalysisFileDetailView, () =>
				{
					var currentObj = importAnalysisFileDetailView.CurrentObject as NPImportCATAnalysisFile;

					// Accepting the popup with no file content ends the import quietly, and the
					// tool choice is then not saved.
					if (currentObj == null || currentObj.File.Content == null)
					{
						return;
					}

					AppSetting.SaveIntValue("AnalysisCATTool", (int)obj.CATTool);
					string unsupFileMessage = CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile");

					// Each parser call sits inside a catch-all, so a parse or format exception,
					// such as a non-numeric CSV cell, ends as a localized warning instead of an
					// error.
					if (obj.CATTool == CATTool.MemoQ)
					{
						try
						{
							HelpersAnalysisMemoQ.ProcessMemoQAnalysisFile(this.Application, currentObj.File.Content, View.CurrentObject as EntityBase);
						}
						catch
						{
							Helpers.Helpers.ShowMessage(Application, unsupFileMessage, InformationType.Warning, null, null, true);
						}
					}
					else if (obj.CATTool == CATTool.Trados)
					{
						// The format is chosen by a substring of the file name, not its extension;
						// a Trados file whose name contains neither ".xml" nor ".sdlppx" does
						// nothing.
						if (currentObj.File.FileName.Contains(".xml"))
						{
							try
							{
								GetAnalisysRawDataTrados(currentObj.File.Content);
							}
							catch
							{
								Helpers.Helpers.ShowMessage(Application, unsupFileMessage, InformationType.Warning, null, null, true);
							}
						}
						else if (currentObj.File.FileName.Contains(".sdlppx"))
						{
							try
							{
								GetAnalysisFileLanguagesTradosProject(currentObj.File.Content);
							}
							catch
							{
								Helpers.Helpers.ShowMessage(Application, unsupFileMessage, InformationType.Warning, null, null, true);
							}
						}
					}
					else if (obj.CATTool == CATTool.DejaVu)
					{
						try
						{
							GetAnalysisFileLanguagesDejaVu(currentObj.File.Content);
						}
						catch
						{
							Helpers.Helpers.ShowMessage(Application, unsupFileMessage, InformationType.Warning, null, null, true);
						}
					}
					else if (obj.CATTool == CATTool.LionbridgeTWS)
					{
						try
						{
							GetAnalysisFileLanguagesLionbridgeTWS(currentObj.File.Content);
						}
						catch
						{
							Helpers.Helpers.ShowMessage(Application, unsupFileMessage, InformationType.Warning, null, null, true);
						}
					}

				});
			}
		}

		/// <summary>
		/// Reads a Trados project package as a zip, collects one language selector per target
		/// language found in its .sdlproj entries, and shows them in a popup list; the selector the
		/// user accepts has its report parsed by GetAnalisysRawDataTrados.
		/// </summary>
		private void GetAnalysisFileLanguagesTradosProject(byte[] fileBytes)
		{
			if (fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"), InformationType.Warning, null, null, true);
				return;
			}

			var lvId = Application.FindListViewId(typeof(NPImportAnalysisLanguageSelector));
			var collectionSource = new CollectionSource(Application.CreateObjectSpace(typeof(NPImportAnalysisLanguageSelector)), typeof(NPImportAnalysisLanguageSelector));

			using (var memStream = new MemoryStream(fileBytes))
			{
				using (ZipFile zipFile = new ZipFile(memStream))

				foreach (ZipEntry zipEntry in zipFile)
				{
					if (zipEntry.IsFile && zipEntry.Name.Contains(".sdlproj"))
					{
						byte[] buffer = new byte[4096];
						using (Stream stream = zipFile.GetInputStream(zipEntry))

						using (var memStream1 = new MemoryStream())
						{
							StreamUtils.Copy(stream, memStream1, buffer);
							memStream1.Position = 0;

							var xmlDoc = new XmlDocument();
							xmlDoc.Load(memStream1);

							var nodes = xmlDoc.SelectNodes("//PackageProject/LanguageDirections/LanguageDirection");

							if (nodes != null)
							{
								foreach (XmlNode node in nodes)
								{
									if (node.Attributes != null)
									{
										var attr = node.Attributes["TargetLanguageCode"];
										if (attr != null)
										{
											NPImportAnalysisLanguageSelector lang = new NPImportAnalysisLanguageSelector() { Language = attr.Value, Index = 0 };

											// For each target language the whole archive is
											// scanned again for a report whose path contains
											// "Reports/", the language code and ".xml"; for code
											// de-DE an entry named Reports/x_de-DE.xml matches,
											// and if several entries match, the last one read
											// wins.
											foreach (ZipEntry zipEntry2 in zipFile)
											{
												if (zipEntry2.Name.Contains("Reports/") && zipEntry2.Name.Contains(attr.Value) && zipEntry2.Name.Contains(".xml"))
												{
													// The buffer is sized from the entry's declared
													// uncompressed size, and ReadFully fills it
													// completely.
													lang.FileContents = new byte[zipEntry2.Size];
													using (Stream reportStream = zipFile.GetInputStream(zipEntry2))
														StreamUtils.ReadFully(reportStream, lang.FileContents);
												}
											}
												

											// A language with no matching report is still listed
											// with null contents; choosing it makes the parser
											// show its unsupported-file message.
											collectionSource.Add(lang);
										}
									}
								}
							}

							continue;
						}
					}
				}
			}

			var listView = Application.CreateListView(lvId, collectionSource, true);

			Application.ShowViewStrategy.ShowViewInPopupWindow(listView, () =>
			{
				var currentObj = listView.CurrentObject as NPImportAnalysisLanguageSelector;

				if (currentObj == null)
				{
					return;
				}

				try
				{
					GetAnalisysRawDataTrados(currentObj.FileContents);
				}
				catch
				{
					Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"), InformationType.Warning, null, null, true);
				}

			} );
		}

		/// <summary>
		/// Parses a Trados analysis XML: each child of /task/batchTotal/analyse becomes a row named
		/// after the element, holding its words and characters attributes. If that path is missing,
		/// the method returns without showing a popup.
		/// </summary>
		public void GetAnalisysRawDataTrados(byte[] fileBytes)
		{
			if (fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.Helpers.ShowMessage(Application, "Unsupported file format", InformationType.Warning, null, null, true);
				return;
			}

			var objSpace = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
			var analysisObj = objSpace.CreateObject<NPImportAnalysisResults>();

			// Defaults are detected from the job, assignment or quote in the current view using
			// the controller's own session, while the results object lives in the newly created
			// object space.
			analysisObj.FuzzyScheme = Helpers.Helpers.DetectDefaultFuzzyKit(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);
			analysisObj.AnalysisImportSettings = Helpers.Helpers.DetectDefaultAnalysisImportSettings(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);

			var dv = Application.CreateDetailView(objSpace, analysisObj);

			// The results detail view carries, in its Tag, the job, assignment or quote it was
			// opened for.
			dv.Tag = View.CurrentObject;

			using (var memStream = new MemoryStream(fileBytes))
			{
				var xDoc = new XmlDocument();
				xDoc.Load(memStream);

				var rootNode = xDoc.SelectSingleNode("/task/batchTotal/analyse");

				if (rootNode == null)
					return;

				foreach (XmlNode node in rootNode.ChildNodes)
				{
					if (node.Attributes != null)
					{
						var row = new NPImportAnalysisResultsRow();
						row.FuzzyTypeSource = node.Name;

						// A missing or non-numeric attribute leaves the count at 0, and a row with
						// zero words is dropped entirely.
						var words = 0;
						try
						{
							words = Convert.ToInt32(node.Attributes["words"].Value);
						}
						catch (Exception ex) { }

						var characters = 0;
						try
						{
							characters = Convert.ToInt32(node.Attributes["characters"].Value);
						}
						catch (Exception ex) { }

						if (words != 0)
						{
							row.Words = words;
							row.Characters = characters;

							// Rows whose element name contains "total" or "locked"
							// (case-sensitive) are skipped. For <fuzzy min="75" max="84"
							// words="120" characters="600"/> the row gets Words 120, Characters
							// 600 and the band 75 to 84; min and max are read without a guard, so
							// a missing one throws.
							if (row.Words >= 1 && !row.FuzzyTypeSource.Contains("total") && !row.FuzzyTypeSource.Contains("locked"))
							{
								if (node.Name == "fuzzy" || node.Name == "internalFuzzy")
								{
									row.FuzzyMin = Convert.ToInt32(node.Attributes["min"].Value);
									row.FuzzyMax = Convert.ToInt32(node.Attributes["max"].Value);
								}
								analysisObj.NPImportAnalysisResultsRowCollection.Add(row);
							}
						}
					}


				}
			}

			Application.ShowViewStrategy.ShowViewInPopupWindow(dv);
		}

		/// <summary>
		/// Parses a DejaVu CSV report by record position: records 14 to 21, counted from 0, each
		/// become one fixed row, with the word count taken from the fourth column (index 3). Other
		/// records are ignored, and characters are never set.
		/// </summary>
		private void GetAnalysisFileLanguagesDejaVu(byte[] fileBytes)
		{
			if (fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.Helpers.ShowMessage(Application, "Unsupported file format", InformationType.Warning, null, null, true);
				return;
			}

			var objSpace = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
			var analysisObj = objSpace.CreateObject<NPImportAnalysisResults>();
			analysisObj.FuzzyScheme = Helpers.Helpers.DetectDefaultFuzzyKit(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);
			analysisObj.AnalysisImportSettings = Helpers.Helpers.DetectDefaultAnalysisImportSettings(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);

			var dv = Application.CreateDetailView(objSpace, analysisObj);

			dv.Tag = View.CurrentObject;

			using (var memStream = new MemoryStream(fileBytes))
			{
				var csv = new CsvReader(new StreamReader(memStream));

				// Counts every record returned by Read, so one extra record before the mapped ones
				// would shift every mapping by one.
				int lineIndex = 0;

				while (csv.Read())
				{
					// repeated
					if (lineIndex == 14)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "repeated", Words = csv.GetField<int>(3) });
					}
					else if (lineIndex == 15)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "perfect", Words = csv.GetField<int>(3) });
					}
					else if (lineIndex == 16)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "perfect", Words = csv.GetField<int>(3) });
					}
					// fuzzy 95-99
					else if (lineIndex == 17)
					{
						// The fuzzy bands are fixed here rather than read from the file.
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "fuzzy", Words = csv.GetField<int>(3), FuzzyMin = 95, FuzzyMax = 99 });
					}
					// fuzzy 85-94
					else if (lineIndex == 18)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "fuzzy", Words = csv.GetField<int>(3), FuzzyMin = 85, FuzzyMax = 94 });
					}
					// fuzzy 75-84
					else if (lineIndex == 19)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "fuzzy", Words = csv.GetField<int>(3), FuzzyMin = 75, FuzzyMax = 84 });
					}
					// fuzzy 50-74
					else if (lineIndex == 20)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "fuzzy", Words = csv.GetField<int>(3), FuzzyMin = 50, FuzzyMax = 74 });
					}
					// new
					else if (lineIndex == 21)
					{
						analysisObj.NPImportAnalysisResultsRowCollection.Add(new NPImportAnalysisResultsRow() { FuzzyTypeSource = "new", Words = csv.GetField<int>(3) });
					}

					lineIndex++;
				}
			}

			// The accept callback does nothing; the popup only shows the filled results.
			Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () => { });
		}

		/// <summary>
		/// Parses a Lionbridge TWS XML report: each child of /Report/Analysis/Project/Totals,
		/// except TMs and CharsPerWord, becomes a row named after the element, with counts read
		/// from its Words and Characters child elements. No fuzzy band is set on these rows.
		/// </summary>
		public void GetAnalysisFileLanguagesLionbridgeTWS(byte[] fileBytes)
		{
			if (fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.Helpers.ShowMessage(Application, "Unsupported file format", InformationType.Warning, null, null, true);
				return;
			}

			var objSpace = Application.CreateObjectSpace(typeof(NPImportAnalysisResults));
			var analysisObj = objSpace.CreateObject<NPImportAnalysisResults>();

			analysisObj.FuzzyScheme = Helpers.Helpers.DetectDefaultFuzzyKit(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);
			analysisObj.AnalysisImportSettings = Helpers.Helpers.DetectDefaultAnalysisImportSettings(View.CurrentObject, ((XPObjectSpace)ObjectSpace).Session);

			var dv = Application.CreateDetailView(objSpace, analysisObj);

			dv.Tag = View.CurrentObject;

			using (var memStream = new MemoryStream(fileBytes))
			{
				var xDoc = new XmlDocument();
				try
				{
					// A load failure is passed on to the caller, which shows the unsupported-file
					// message.
					xDoc.Load(memStream);
				}
				catch
                {
					throw;
                }

				var rootNode = xDoc.SelectSingleNode("/Report/Analysis/Project/Totals");

				if (rootNode == null)
					return;

				foreach (XmlNode node in rootNode.ChildNodes)
				{
					if (node.Attributes != null)
					{
						if (node.Name == "TMs" || node.Name == "CharsPerWord")
							continue;

						var row = new NPImportAnalysisResultsRow();
						row.FuzzyTypeSource = node.Name;

						var words = 0;
						var characters = 0;
						foreach(XmlNode child in node.ChildNodes)
                        {
							if(child.Name == "Words")
                            {
								try
								{
									words = Convert.ToInt32(child.InnerText);
								}
								catch
								{
								}
							}
							else if(child.Name == "Characters")
                            {
								try
								{
									characters = Convert.ToInt32(child.InnerText);
								}
								catch
								{
								}
							}
                        }

						if (words != 0)
						{
							row.Words = words;
							row.Characters = characters;

							// This filter is case-sensitive on "Total" and "Translated", unlike
							// the lowercase names filtered in the Trados parser.
							if (row.Words >= 1 && !row.FuzzyTypeSource.Contains("Total") && !row.FuzzyTypeSource.Contains("Translated"))
							{
								analysisObj.NPImportAnalysisResultsRowCollection.Add(row);
							}
						}
					}
				}
			}

			Application.ShowViewStrategy.ShowViewInPopupWindow(dv);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the single-choice action with one item whose Id "analysis" is the only choice
		/// Execute handles; ItemIsOperation with ShowItemsOnClick makes picking the item run the
		/// import directly.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ChoiceActionItem analysisItem = new ChoiceActionItem();
			ImportFromCatToolAction = new SingleChoiceAction(components);

			ImportFromCatToolAction.Caption = "Import data from CAT tools";
			ImportFromCatToolAction.Category = "Edit";
			ImportFromCatToolAction.ConfirmationMessage = null;
			ImportFromCatToolAction.Id = "ImportFromCatToolAction";
			ImportFromCatToolAction.ImageName = "Import";

			analysisItem.Caption = "Analysis file";
			analysisItem.Id = "analysis";
			analysisItem.ImageName = null;
			analysisItem.Shortcut = null;
			analysisItem.ToolTip = null;

			ImportFromCatToolAction.Items.Add(analysisItem);
			ImportFromCatToolAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
			ImportFromCatToolAction.ShowItemsOnClick = true;
			ImportFromCatToolAction.TargetViewType = ViewType.DetailView;
			ImportFromCatToolAction.ToolTip = null;
			ImportFromCatToolAction.TypeOfView = typeof(DetailView);
			ImportFromCatToolAction.Execute += new SingleChoiceActionExecuteEventHandler(ImportFromCatToolAction_Execute);

			Actions.Add(ImportFromCatToolAction);
		}
	}
}

/*
 * Imports a memoQ semicolon-separated analysis for a business object and shows the chosen
 * language's word counts in a popup. ProcessMemoQAnalysisFile builds one
 * NPImportAnalysisLanguageSelector per data row through GetLanguagesFromFile. When there is more
 * than one, the user picks a row in a popup list and that row's Index is passed on; otherwise
 * index 0 is used. GetAnalisysRawDataMemoq then reads the file again and turns the matching row
 * into match-category rows. Both passes skip the first two records and number the rest from zero,
 * which keeps Index aligned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;

namespace NorneVio.Module.Helpers.Analysis
{
	public static class HelpersAnalysisMemoQ
	{
		public static void ProcessMemoQAnalysisFile(XafApplication application, byte[] fileBytes,
			EntityBase sourceObject)
		{
			//Controllo se il file è presente...
			if(fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.ShowMessage(application, CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"),
					InformationType.Error);
				return;
			}

			//Parto recuperando la lista delle lingue nel file
			string listViewIdAnalysisResultSelectorId =
				application.FindListViewId(typeof(NPImportAnalysisLanguageSelector));

			//creo quittanto la lista delle lingue nel file come Collection (riga su quell'oggetto)
			CollectionSource csImportAnalysisResultsSelector =
				GetLanguagesFromFile(application.CreateObjectSpace(typeof(NPImportAnalysisLanguageSelector)), fileBytes);

			if(csImportAnalysisResultsSelector == null)
			{
				Helpers.ShowMessage(application, CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"),
					InformationType.Error);
				return;
			}

			//Se è maggiore di 1 chiedo all'utente di scegliere quale lingua visualizzare
			if(csImportAnalysisResultsSelector.List.Count > 1)
			{
				//Mostro la ListView
				ListView lvImportAnalysisResultsSelector =
					application.CreateListView(listViewIdAnalysisResultSelectorId, csImportAnalysisResultsSelector, true);

				// Reached only when more than one language was found. With one language the else
				// branch parses that language's row, and with none index 0, so a file with no data
				// rows still opens an empty result.
				application.ShowViewStrategy.ShowViewInPopupWindow(lvImportAnalysisResultsSelector
					, () =>
					{
						//Controllo se ha selezionato qualcosa...
						NPImportAnalysisLanguageSelector languageSelector =
							(NPImportAnalysisLanguageSelector)lvImportAnalysisResultsSelector.CurrentObject;

						// CurrentObject is the focused row; if no row is focused when the popup is
						// accepted, nothing opens.
						if(languageSelector == null)
							return;

						GetAnalisysRawDataMemoq(application, fileBytes, sourceObject, languageSelector.Index);

					});
			}
			else
			{
				//mostro solo la linga che c'è nel file...
				// A row without a language before it still takes an index, so the listed one's
				// Index is passed rather than 0.
				int languageIndex = csImportAnalysisResultsSelector.List.Count == 1
					? ((NPImportAnalysisLanguageSelector)csImportAnalysisResultsSelector.List[0]).Index : 0;
				GetAnalisysRawDataMemoq(application, fileBytes, sourceObject, languageIndex);
			}
		}

		//Creo tanti elementi quante sono le lingue
		//https://supportcenter.devexpress.com/Ticket/Details/T308616
		private static CollectionSource GetLanguagesFromFile(IObjectSpace os, byte[] fileBytes)
		{
			// The selectors live in a collection source on the passed object space, and the popup
			// list view is built from that source.
			CollectionSource csViewList = new CollectionSource(os, typeof(NPImportAnalysisLanguageSelector));

			using(MemoryStream memoryStream = new MemoryStream(fileBytes))
			{
				int index = 0;

				using(StreamReader streamReader = new StreamReader(memoryStream))
				using(CsvReader csvReader = new CsvReader(streamReader))
				{
					// Fields are split on semicolons; GetAnalisysRawDataMemoq sets the same
					// delimiter, so both passes see identical columns.
					csvReader.Configuration.Delimiter = ";";

					bool isFirstLineColumns = true; //memoq non mostra le colonne
					bool isLanguagePresentNearWords = true; //giusto per far saltare la prima riga
					// The first two records are skipped, so for rows A, B, C and D the list
					// becomes C with Index 0 and D with Index 1.
					while(csvReader.Read())
					{
						if(isFirstLineColumns)
						{
							isFirstLineColumns = false;
							continue;
						}

						if(isLanguagePresentNearWords)
						{
							isLanguagePresentNearWords = false;
							continue;
						}

						try
						{
							// Field 0 holds the language. A blank value adds no selector and a
							// read error is ignored, but in either case the row still takes an
							// index.
							string lang = csvReader.GetField<string>(0);
							if(!Helpers.IsNullOrWhiteSpace(lang))
								csViewList.Add(new NPImportAnalysisLanguageSelector() { Language = lang, Index = index });
						}
						// If a column was not found it throws an exception
						catch
						{
							// So we just want to ignore the exception and not map this particular column
						}

						// Counting every data row, not only the listed ones, keeps Index equal to
						// the row position that GetAnalisysRawDataMemoq counts in readLineIndex.
						index++;
					}
				}
			}

			return csViewList;
		}

		private static void GetAnalisysRawDataMemoq(XafApplication application, byte[] fileBytes,
			EntityBase sourceObject, int languageIndex)
		{
			// Checked again because the popup callback calls this method directly.
			if(fileBytes == null || fileBytes.Length < 1)
			{
				Helpers.ShowMessage(application, CaptionHelper.GetLocalizedText("Messages", "CatUnsupportedFile"),
					InformationType.Error);
				return;
			}

			// The result gets its own object space, separate from sourceObject's Session, and that
			// space backs the detail view.
			var os = application.CreateObjectSpace(typeof(NPImportAnalysisResults));

			NPImportAnalysisResults result = os.CreateObject<NPImportAnalysisResults>();

			result.FuzzyScheme = Helpers.DetectDefaultFuzzyKit(sourceObject, sourceObject.Session);
			result.AnalysisImportSettings = Helpers.DetectDefaultAnalysisImportSettings(sourceObject, sourceObject.Session);

			DetailView dvAnalysisResults = application.CreateDetailView(os, result);
			// Tag keeps sourceObject on the view, the only link the popup carries back to the
			// object the analysis was imported for.
			dvAnalysisResults.Tag = sourceObject;

			//Da https://docs.devexpress.com/eXpressAppFramework/113539/get-start-with-lookup-list-views/create-the-source-list-view
			//https://docs.devexpress.com/eXpressAppFramework/113016/ui-construction/add-additional-actions-via-custom-controller

			//http://joshclose.github.io/CsvHelper/examples/reading/index-columns-with-headers/#delimiter-and-strictbool
			//http://joshclose.github.io/CsvHelper/examples/configuration/delimiter/

			//Ciclo il file per recuperare finalmente i dati
			using(MemoryStream memoryStream = new MemoryStream(fileBytes))
			{
				StreamReader streamReader = new StreamReader(memoryStream);
				CsvReader csvReader = new CsvReader(streamReader);
				csvReader.Configuration.Delimiter = ";";

				bool isFirstLineColumns = true; //memoq non mostra le colonne
				bool isLanguagePresentNearWords = true; //giusto per far saltare la prima riga
				int readLineIndex = -1;
				while(csvReader.Read())
				{
					if(isFirstLineColumns)
					{
						isFirstLineColumns = false;
						continue;
					}

					if(isLanguagePresentNearWords)
					{
						isLanguagePresentNearWords = false;
						continue;
					}

					// readLineIndex starts at -1, so the first data row becomes 0, matching
					// GetLanguagesFromFile's numbering. Every other row is skipped.
					readLineIndex++;

					if(readLineIndex != languageIndex)
						continue;

					int newWords;

					// The row is used only when column 67 parses as an integer; otherwise no
					// result rows are added and the view opens empty.
					if(csvReader.TryGetField<int>(67, out newWords))
					{
						NPImportAnalysisResultsRow resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "perfect";
						// Perfect words are the sum of columns 11 and 27; for example, 120 and 30
						// give 150.
						resultsRow.Words = csvReader.GetField<int>(11) + csvReader.GetField<int>(27);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "repeated";
						resultsRow.Words = csvReader.GetField<int>(19);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "fuzzy";
						// The four fuzzy bands 95-99, 85-94, 75-84 and 50-74 are contiguous and do
						// not overlap. Each band reads the column eight positions after the
						// previous one: 35, 43, 51 and 59.
						resultsRow.FuzzyMin = 95;
						resultsRow.FuzzyMax = 99;
						resultsRow.Words = csvReader.GetField<int>(35);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "fuzzy";
						resultsRow.FuzzyMin = 85;
						resultsRow.FuzzyMax = 94;
						resultsRow.Words = csvReader.GetField<int>(43);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "fuzzy";
						resultsRow.FuzzyMin = 75;
						resultsRow.FuzzyMax = 84;
						resultsRow.Words = csvReader.GetField<int>(51);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "fuzzy";
						resultsRow.FuzzyMin = 50;
						resultsRow.FuzzyMax = 74;
						resultsRow.Words = csvReader.GetField<int>(59);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);

						resultsRow = new NPImportAnalysisResultsRow();
						resultsRow.FuzzyTypeSource = "new";
						// Column 67, already tested above, gives the new words, the last of the
						// seven rows added for the matched line.
						resultsRow.Words = csvReader.GetField<int>(67);
						result.NPImportAnalysisResultsRowCollection.Add(resultsRow);
					}
				}

				memoryStream.Dispose();
			}

			// The view is shown whether or not a row matched, so an index with no matching row
			// gives an empty table rather than an error.
			application.ShowViewStrategy.ShowViewInPopupWindow(dvAnalysisResults);
		}
	}
}

/*
 * WCF contract of the Trados Studio plugin as this program calls it (HelpersTrados opens it over a
 * named pipe at net.pipe://{host}/TradosPlugin/TradosPlugin). Lists and analyses travel as JSON
 * strings: GetProjects a list of NPTradosStudioProject, GetAnalysis a list of TradosAnalysis,
 * GetProjectFiles a list of NPTradosStudioCreatePackageItem. The pairs answered by CreateProject
 * and PublishProject carry success in Key and, in Value, the created project file path or the
 * error text.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorneVio.Module.Interfaces
{
    [ServiceContract]
    public interface ITradosCommunicator
    {
        /// <summary>
        /// Probe call: true when the plugin answers.
        /// </summary>
        [OperationContract]
        bool CheckService();

        [OperationContract]
        string GetProjects();

        /// <summary>
        /// Creates a Studio project from the files in folder. targetLanguages are ISO codes such
        /// as "de-DE"; translationMemories is a JSON array, termbases a comma-separated list of
        /// termbase files and termbaseLanguages the comma-separated language indexes used by them.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string> CreateProject(string name, string description, string sourceLanguage, string[] targetLanguages,
            DateTime? term, string folder, bool folderRecursive, string translationMemories, string termbases, string termbaseLanguages,
            string projectTemplate);

        [OperationContract]
        void DeleteProject(string projectFilePath);

        [OperationContract]
        string GetAnalysis(string projectFilePath);

        [OperationContract]
        string GetProjectFiles(string projectFilePath);

        /// <summary>
        /// Publishes the local project to a GroupShare server into the organization path.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string> PublishProject(string projectFilePath, string server, string userName, string password, string organizationPath);

        /// <summary>
        /// Creates a translation package for one Studio user with the given project file ids
        /// (Guid strings) in packageFolder\packageSubFolder.
        /// </summary>
        [OperationContract]
        void CreatePackage(string projectFilePath, string studioUserName, DateTime term, string[] fileIds, string packageFolder, string packageSubFolder,
            string comment, bool includeAutoSuggestDictionaries, bool includeMainTranslationMemories, bool removeServerBasedTranslationMemories,
            bool includeTermbases, bool removeAutomatedTranslationProviders);

        /// <summary>
        /// Reads the language names of a termbase file. Key is success; Value holds the names, or
        /// the error text as its first entry.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string[]> RetrieveTermbaseLanguages(string termbaseFilePath);
    }
}

// Stand-in for the Trados Studio plugin's own copy of the two WCF contracts it shares with NorneVio: the one it
// serves (ITradosCommunicator) and the one the program serves to it (ITradosPluginResponder). Contract and
// operation names are the program's, so the messages match.
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace TradosStudioPlugin
{
    [ServiceContract(Name = "ITradosCommunicator")]
    public interface ITradosCommunicator
    {
        [OperationContract] bool CheckService();
        [OperationContract] string GetProjects();
        [OperationContract]
        KeyValuePair<bool, string> CreateProject(string name, string description, string sourceLanguage, string[] targetLanguages,
            DateTime? term, string folder, bool folderRecursive, string translationMemories, string termbases, string termbaseLanguages,
            string projectTemplate);
        [OperationContract] void DeleteProject(string projectFilePath);
        [OperationContract] string GetAnalysis(string projectFilePath);
        [OperationContract] string GetProjectFiles(string projectFilePath);
        [OperationContract] KeyValuePair<bool, string> PublishProject(string projectFilePath, string server, string userName, string password, string organizationPath);
        [OperationContract]
        void CreatePackage(string projectFilePath, string studioUserName, DateTime term, string[] fileIds, string packageFolder, string packageSubFolder,
            string comment, bool includeAutoSuggestDictionaries, bool includeMainTranslationMemories, bool removeServerBasedTranslationMemories,
            bool includeTermbases, bool removeAutomatedTranslationProviders);
        [OperationContract] KeyValuePair<bool, string[]> RetrieveTermbaseLanguages(string termbaseFilePath);
    }

    [ServiceContract(Name = "ITradosPluginResponder")]
    public interface ITradosPluginResponder
    {
        [OperationContract] bool CheckService();
        [OperationContract] bool JobExists(string id);
        [OperationContract] KeyValuePair<bool, string> CreateQuote(string projectInfoSerialized);
        [OperationContract] KeyValuePair<bool, string> CreateJob(string projectInfoSerialized);
        [OperationContract] KeyValuePair<bool, string> CreateInvoice(string projectId);
        [OperationContract] string GetProjects();
        [OperationContract] string GetCustomers();
        [OperationContract] string GetServiceTypes();
        [OperationContract] string GetCurrencies();
        [OperationContract] string GetFields();
        [OperationContract] string GetJobs(int page);
        [OperationContract] bool LinkProjectWithJob(Guid id, string projectId, string projectPath);
    }
}

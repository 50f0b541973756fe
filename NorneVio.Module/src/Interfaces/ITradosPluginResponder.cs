/*
 * WCF contract this program serves to the Trados Studio plugin (TradosPluginResponder, hosted at
 * net.pipe://localhost/TradosPluginResponder). Descriptions of a job or quote come in, and lists
 * go out, as JSON of the TradosPlugin*Domain classes. The create calls answer with success in Key
 * and a message in Value.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NorneVio.Module.Interfaces
{
    [ServiceContract]
    public interface ITradosPluginResponder
    {
        [OperationContract]
        bool CheckService();

        /// <summary>
        /// True when a job is linked to the Studio project with this id.
        /// </summary>
        [OperationContract]
        bool JobExists(string id);

        /// <summary>
        /// projectInfoSerialized is a TradosPluginJobDomain as JSON.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string> CreateQuote(string projectInfoSerialized);

        /// <summary>
        /// projectInfoSerialized is a TradosPluginJobDomain as JSON.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string> CreateJob(string projectInfoSerialized);

        /// <summary>
        /// Creates an invoice for the jobs linked to the Studio project with this id.
        /// </summary>
        [OperationContract]
        KeyValuePair<bool, string> CreateInvoice(string projectId);

        [OperationContract]
        string GetProjects();

        [OperationContract]
        string GetCustomers();

        [OperationContract]
        string GetServiceTypes();

        [OperationContract]
        string GetCurrencies();

        [OperationContract]
        string GetFields();

        /// <summary>
        /// One page of 25 jobs, newest first.
        /// </summary>
        [OperationContract]
        string GetJobs(int page);

        /// <summary>
        /// Links the job with key id to a Studio project (its id and project file path).
        /// </summary>
        [OperationContract]
        bool LinkProjectWithJob(Guid id, string projectId, string projectPath);
    }
}

/*
 * Request and reply shapes of the translation platform's REST API that are not shown in XAF:
 * the login reply, the paged list replies (each carrying one page of records in content), the
 * project creation request with its id references, and the analysis reply down to the word and
 * character counts of each match band. Property names are the lowercase JSON field names, so
 * Newtonsoft.Json maps them without attributes.
 */
using System;
using System.Collections.Generic;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    /// <summary>
    /// Reply of auth/login; only the token is used, its due time is set locally.
    /// </summary>
    public class MemsourceToken
    {
        public string token { get; set; }
    }

    /// <summary>
    /// A reference to another record by its id, as the API takes it in requests.
    /// </summary>
    public class MemsourceReferenceId
    {
        public string id { get; set; }
    }

    public class MemsourceClientList
    {
        public List<MemsourceClient> content { get; set; }
    }

    public class MemsourceDomainList
    {
        public List<MemsourceDomain> content { get; set; }
    }

    public class MemsourceSubDomainList
    {
        public List<MemsourceSubDomain> content { get; set; }
    }

    public class MemsourceMailTemplateList
    {
        public List<MemsourceMailTemplate> content { get; set; }
    }

    public class MemsourceJobList
    {
        public List<MemsourceJob> content { get; set; }
    }

    public class MemsourceProjectList
    {
        public List<MemsourceProject> content { get; set; }
    }

    public class MemsourceUserList
    {
        public List<MemsourceUser> content { get; set; }
    }

    public class MemsourceAnalysisList
    {
        public List<MemsourceAnalysis> content { get; set; }
    }

    /// <summary>
    /// Body of a project creation. Client, domain and subdomain go as id references; null fields
    /// are left out of the body by the caller's serializer settings.
    /// </summary>
    public class MemsourceProjectPost
    {
        public string name { get; set; }
        public string sourceLang { get; set; }
        public List<string> targetLangs { get; set; }
        public MemsourceReferenceId client { get; set; }
        public MemsourceReferenceId domain { get; set; }
        public MemsourceReferenceId subDomain { get; set; }
        public DateTime? dateDue { get; set; }
        public string note { get; set; }
        public string purchaseOrder { get; set; }
        public bool useDefaultProjectSettings { get; set; }
    }

    /// <summary>
    /// One analysis of a project, split by language pair.
    /// </summary>
    public class MemsourceAnalysis
    {
        public List<MemsourceAnalysisLanguagePart> analyseLanguageParts { get; set; }
    }

    /// <summary>
    /// Counts of one language part: the totals, the repetitions and the translation-memory match
    /// bands.
    /// </summary>
    public class MemsourceAnalysisData
    {
        public MemsourceAnalysisAmounts all { get; set; }
        public MemsourceAnalysisAmounts repetitions { get; set; }
        public MemsourceAnalysisMatches transMemoryMatches { get; set; }
    }

    /// <summary>
    /// The match bands by their lower limit: 101 (in-context), 100, 95, 85, 75, 50 and 0 (new).
    /// </summary>
    public class MemsourceAnalysisMatches
    {
        public MemsourceAnalysisAmounts match101 { get; set; }
        public MemsourceAnalysisAmounts match100 { get; set; }
        public MemsourceAnalysisAmounts match95 { get; set; }
        public MemsourceAnalysisAmounts match85 { get; set; }
        public MemsourceAnalysisAmounts match75 { get; set; }
        public MemsourceAnalysisAmounts match50 { get; set; }
        public MemsourceAnalysisAmounts match0 { get; set; }
    }

    public class MemsourceAnalysisAmounts
    {
        public decimal words { get; set; }
        public decimal characters { get; set; }
    }
}

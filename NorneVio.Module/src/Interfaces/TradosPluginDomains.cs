/*
 * Plain records exchanged with the Trados Studio plugin as JSON: a job or quote description
 * (TradosPluginJobDomain, with its languages as TradosPluginLanguageDomain) and the lists of
 * projects, customers, service types, currencies and fields the plugin offers for selection.
 * Property names are the JSON names on both sides.
 */
using System;
using System.Collections.Generic;

namespace NorneVio.Module.Interfaces
{
    /// <summary>
    /// A language by ISO code (such as "en-US") and, when known, its name.
    /// </summary>
    public class TradosPluginLanguageDomain
    {
        public string Iso { get; set; }
        public string LanguageName { get; set; }
    }

    /// <summary>
    /// A Studio project described for a new job or quote (from the plugin), or an existing job
    /// (to the plugin, with EvvavoJobId and EvvavoNumber). Analysis is the project's analysis as
    /// JSON of a TradosAnalysis list.
    /// </summary>
    public class TradosPluginJobDomain
    {
        public string Name { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }
        public DateTime? Term { get; set; }
        public Guid? CustomerId { get; set; }
        public string CustomerName { get; set; }
        public Guid? CurrencyId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? FieldId { get; set; }
        public string TradosProjectId { get; set; }
        public string TradosProjectFile { get; set; }
        public TradosPluginLanguageDomain SourceLanguage { get; set; }
        public List<TradosPluginLanguageDomain> TargetLanguages { get; set; }
        public string Analysis { get; set; }
        public Guid EvvavoJobId { get; set; }
        public string EvvavoNumber { get; set; }
    }

    public class TradosPluginProjectDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public DateTime? Term { get; set; }
        public Guid? CustomerId { get; set; }
    }

    public class TradosPluginCustomerDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }

    public class TradosPluginServiceDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class TradosPluginCurrencyDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class TradosPluginFieldDomain
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string CategoryName { get; set; }
    }
}

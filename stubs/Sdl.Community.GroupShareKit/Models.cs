// Stand-in for GroupShareKit (Sdl.Community.GroupShareKit.Models.Response): the answers of the calls NorneVio makes.
using System;
using System.Collections.Generic;

namespace Sdl.Community.GroupShareKit.Models.Response
{
    /// <summary>The project list.</summary>
    public class ProjectResponse
    {
        public int Count { get; set; }
        public List<ProjectDetails> Items { get; set; } = new List<ProjectDetails>();
    }

    public class ProjectDetails
    {
        public string ProjectId { get; set; }
        public string Name { get; set; }
        public string ProjectDescription { get; set; }
        public string SourceLanguage { get; set; }
        public string TargetLanguage { get; set; }
        public string CustomerName { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CreatedAt { get; set; }
    }

    /// <summary>A language file of a project.</summary>
    public class File
    {
        public Guid UniqueId { get; set; }
        public string FileName { get; set; }
        public string FileRole { get; set; }
        public string LanguageCode { get; set; }
        public FileAssignment Assignment { get; set; }
        public List<UserDetails> Assignees { get; set; } = new List<UserDetails>();
        public FileStatistics Statistics { get; set; }
    }

    public class FileAssignment
    {
        public string ProjectPhase { get; set; }
        public DateTime? DueDate { get; set; }
    }

    public class FileStatistics
    {
        public int TotalWords { get; set; }
        public int TranslatedWords { get; set; }
    }

    public class UserDetails
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string Email { get; set; }
    }

    /// <summary>One page of the user list.</summary>
    public class UserResponse
    {
        public int Count { get; set; }
        public List<UserDetails> Items { get; set; } = new List<UserDetails>();
    }

    public class User
    {
        public string Name { get; set; }
    }

    public class RoleRequest
    {
        public Guid UniqueId { get; set; }
        public string Name { get; set; }
    }

    public class Organization
    {
        public Guid UniqueId { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public class ProjectTemplates
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class Phase
    {
        public int ProjectPhaseId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
    }

    /// <summary>The analysis report of one target language.</summary>
    public class AnalysisReports
    {
        public string LanguageCode { get; set; }
        public ReportDetails Report { get; set; }
    }

    public class ReportDetails
    {
        public ReportTask Task { get; set; }
    }

    public class ReportTask
    {
        public BatchTotal BatchTotal { get; set; }
    }

    public class BatchTotal
    {
        public Analyse Analyse { get; set; }
    }

    /// <summary>Word and character counts per match category.</summary>
    public class Analyse
    {
        public AnalyseCount Exact { get; set; }
        public AnalyseCount InContextExact { get; set; }
        public AnalyseCount Perfect { get; set; }
        public AnalyseCount Repeated { get; set; }
        public AnalyseCount CrossFileRepeated { get; set; }
        public AnalyseCount New { get; set; }
        public List<Fuzzy> Fuzzy { get; set; } = new List<Fuzzy>();
    }

    public class AnalyseCount
    {
        public string Words { get; set; }
        public string Chars { get; set; }
    }

    /// <summary>A fuzzy band with its match range.</summary>
    public class Fuzzy : AnalyseCount
    {
        public string MinimumMatchValue { get; set; }
        public string MaximumMatchValue { get; set; }
    }
}

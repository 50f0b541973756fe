// Stand-in for GroupShareKit (Sdl.Community.GroupShareKit.Clients): project, user, role and organization calls, only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit.Helpers;
using Sdl.Community.GroupShareKit.Models.Enums;
using Sdl.Community.GroupShareKit.Models.Response;

namespace Sdl.Community.GroupShareKit.Clients
{
    /// <summary>Project server calls.</summary>
    public class ProjectClient
    {
        readonly ApiConnection connection;

        public ProjectClient(ApiConnection connection)
        {
            this.connection = connection;
        }

        public Task<ProjectResponse> GetAllProjects()
        {
            return connection.Get<ProjectResponse>(GroupShareApiPaths.Projects);
        }

        public async Task<IReadOnlyList<File>> GetAllFilesForProject(string projectId)
        {
            return await connection.Get<List<File>>(GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(projectId) + "/files").ConfigureAwait(false) ?? new List<File>();
        }

        /// <summary>Analysis reports of the project, for one target language when a code is given.</summary>
        public async Task<IReadOnlyList<AnalysisReports>> GetAnalysisReports(string projectId, string languageCode)
        {
            string path = GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(projectId) + "/analysisreports";
            if (!string.IsNullOrEmpty(languageCode))
            {
                path += "?languageCode=" + Uri.EscapeDataString(languageCode);
            }
            return await connection.Get<List<AnalysisReports>>(path).ConfigureAwait(false) ?? new List<AnalysisReports>();
        }

        public async Task<IReadOnlyList<ProjectTemplates>> GetAllTemplates()
        {
            return await connection.Get<List<ProjectTemplates>>(GroupShareApiPaths.Templates).ConfigureAwait(false) ?? new List<ProjectTemplates>();
        }

        public async Task<IReadOnlyList<Phase>> GetAllPhasesForProject(string projectId)
        {
            return await connection.Get<List<Phase>>(GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(projectId) + "/projectphases").ConfigureAwait(false) ?? new List<Phase>();
        }

        /// <summary>
        /// Sets the project's status. Returns the server's answer text, which is empty on success;
        /// a failed status comes back as its error text.
        /// </summary>
        public async Task<string> ChangeProjectStatus(ChangeStatusRequest request)
        {
            string path = GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(request.ProjectId) + "/changestatus/" + GroupShareStatusNames.ToApiName(request.Status);
            KeyValuePair<HttpResponseMessage, string> result = await connection.Send(HttpMethod.Put, path, null).ConfigureAwait(false);
            if (!result.Key.IsSuccessStatusCode)
            {
                return ApiConnection.ErrorText(result.Key, result.Value);
            }
            return result.Value;
        }

        public Task ChangeAssignments(string projectId, ChangeAssignmentRequest request)
        {
            return connection.Put(GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(projectId) + "/changeassignment", request);
        }

        public Task ChangePhases(string projectId, ChangePhaseRequest request)
        {
            return connection.Put(GroupShareApiPaths.Projects + "/" + Uri.EscapeDataString(projectId) + "/changephase", request);
        }
    }

    /// <summary>Management calls on users.</summary>
    public class UserClient
    {
        readonly ApiConnection connection;

        public UserClient(ApiConnection connection)
        {
            this.connection = connection;
        }

        public async Task<UserResponse> GetAllUsers(UsersRequest request)
        {
            string path = string.Format("{0}?page={1}&start={2}&limit={3}", GroupShareApiPaths.Users, request.Page, request.Start, request.Limit);
            return await connection.Get<UserResponse>(path).ConfigureAwait(false) ?? new UserResponse();
        }

        public Task<User> GetUserById(string userId)
        {
            return connection.Get<User>(GroupShareApiPaths.Users + "/" + Uri.EscapeDataString(userId));
        }
    }

    /// <summary>Management calls on roles.</summary>
    public class RoleClient
    {
        readonly ApiConnection connection;

        public RoleClient(ApiConnection connection)
        {
            this.connection = connection;
        }

        public async Task<IReadOnlyList<RoleRequest>> GetAllRoles()
        {
            return await connection.Get<List<RoleRequest>>(GroupShareApiPaths.Roles).ConfigureAwait(false) ?? new List<RoleRequest>();
        }
    }

    /// <summary>Management calls on organizations.</summary>
    public class OrganizationClient
    {
        readonly ApiConnection connection;

        public OrganizationClient(ApiConnection connection)
        {
            this.connection = connection;
        }

        public async Task<IReadOnlyList<Organization>> GetAll(OrganizationRequest request)
        {
            string path = GroupShareApiPaths.Organizations + "?flatten=" + (request.Flatten ? "true" : "false");
            return await connection.Get<List<Organization>>(path).ConfigureAwait(false) ?? new List<Organization>();
        }
    }

    /// <summary>One page of the user list.</summary>
    public class UsersRequest
    {
        public UsersRequest(int page, int start, int limit)
        {
            Page = page;
            Start = start;
            Limit = limit;
        }

        public int Page { get; }
        public int Start { get; }
        public int Limit { get; }
    }

    /// <summary>Whether the organization tree comes as one flat list.</summary>
    public class OrganizationRequest
    {
        public OrganizationRequest(bool flatten)
        {
            Flatten = flatten;
        }

        public bool Flatten { get; }
    }

    public class ChangeStatusRequest
    {
        public enum ProjectStatus
        {
            Started,
            Completed,
            Archived,
            Complete,
            Inprogress
        }

        public ChangeStatusRequest(string projectId, ProjectStatus status)
        {
            ProjectId = projectId;
            Status = status;
        }

        public string ProjectId { get; }
        public ProjectStatus Status { get; }
    }

    /// <summary>New assignees of language files within a phase.</summary>
    public class ChangeAssignmentRequest
    {
        public ChangeAssignmentRequest(string comment, File[] files)
        {
            Comment = comment;
            Files = files;
        }

        public string Comment { get; }
        public File[] Files { get; }

        public class File
        {
            public string LanguageFileId { get; set; }
            public int PhaseId { get; set; }
            public string[] AssignedUsers { get; set; }
            public DateTime? DueDate { get; set; }
        }
    }

    /// <summary>Moves language files to another phase.</summary>
    public class ChangePhaseRequest
    {
        public ChangePhaseRequest(string comment, File[] files)
        {
            Comment = comment;
            Files = files;
        }

        public string Comment { get; }
        public File[] Files { get; }

        public class File
        {
            public int PhaseId { get; set; }
            public string LanguageFileId { get; set; }
        }
    }
}

namespace Sdl.Community.GroupShareKit.Models.Enums
{
    using Sdl.Community.GroupShareKit.Clients;

    /// <summary>The status words the server's change-status call takes.</summary>
    public static class GroupShareStatusNames
    {
        public static string ToApiName(ChangeStatusRequest.ProjectStatus status)
        {
            switch (status)
            {
                case ChangeStatusRequest.ProjectStatus.Completed:
                case ChangeStatusRequest.ProjectStatus.Complete:
                    return "Completed";
                case ChangeStatusRequest.ProjectStatus.Archived:
                    return "Archived";
                default:
                    return "Started";
            }
        }
    }
}

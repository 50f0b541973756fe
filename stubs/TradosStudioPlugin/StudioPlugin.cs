// Stand-in for the EvvaVo plugin inside Trados Studio: the work behind ITradosCommunicator, done on the project folders it
// keeps as Studio does (a folder per project under the projects folder, <name>.sdlproj in it, the project listed in
// projects.xml beside them): projects made from a folder of source files, their files and analysis (segments are the
// non-empty lines: the first of its kind is new, a repeat a repetition, a segment found in a memory's source column an
// exact match), packages per Studio user, publication to a GroupShare server (its REST API) and the languages of a
// termbase (a MultiTerm XML file).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TradosStudioPlugin
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class StudioPlugin : ITradosCommunicator
    {
        /// <summary>Studio's projects folder, with projects.xml (by default Documents/Studio 2019/Projects, where the program looks).</summary>
        public string ProjectsFolder { get; private set; }

        public StudioPlugin(string projectsFolder = null)
        {
            ProjectsFolder = projectsFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Studio 2019", "Projects");
            Directory.CreateDirectory(ProjectsFolder);
            if (!File.Exists(ProjectsListPath))
                new XDocument(new XElement("ProjectServer", new XAttribute("Version", "4.0.0.0"), new XElement("Projects"), new XElement("Customers"), new XElement("Users"))).Save(ProjectsListPath);
        }

        public string ProjectsListPath
        {
            get { return Path.Combine(ProjectsFolder, "projects.xml"); }
        }

        public bool CheckService()
        {
            return true;
        }

        public string GetProjects()
        {
            var list = new JArray();
            foreach (XElement item in XDocument.Load(ProjectsListPath).Root.Element("Projects").Elements("ProjectListItem"))
            {
                string path = FullPath((string)item.Attribute("ProjectFilePath"));
                if (!File.Exists(path)) continue;
                XElement project = XDocument.Load(path).Root;
                XElement info = project.Element("GeneralProjectInfo");
                list.Add(new JObject
                {
                    ["Id"] = (string)project.Attribute("Guid"),
                    ["Date"] = (DateTime?)info.Attribute("StartedAt"),
                    ["Term"] = (DateTime?)info.Attribute("DueDate"),
                    ["Name"] = (string)info.Attribute("Name"),
                    ["ProjectFilePath"] = path,
                    ["SourceLanguage"] = (string)project.Element("SourceLanguageCode"),
                    ["TargetLanguages"] = string.Join(", ", Targets(project)),
                    ["TotalWords"] = SourceFiles(project, path).Sum(x => Words(File.ReadAllText(x.Value)))
                });
            }
            return list.ToString(Formatting.None);
        }

        public KeyValuePair<bool, string> CreateProject(string name, string description, string sourceLanguage, string[] targetLanguages,
            DateTime? term, string folder, bool folderRecursive, string translationMemories, string termbases, string termbaseLanguages,
            string projectTemplate)
        {
            if (string.IsNullOrWhiteSpace(name))
                return Fail("The project needs a name.");
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                return Fail("The folder of source files does not exist: " + folder);
            if (string.IsNullOrWhiteSpace(sourceLanguage) || targetLanguages == null || targetLanguages.Length == 0)
                return Fail("The project needs a source language and at least one target language.");
            string[] files = Directory.GetFiles(folder, "*", folderRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
                return Fail("The folder holds no files: " + folder);
            string projectFolder = Path.Combine(ProjectsFolder, name);
            if (Directory.Exists(projectFolder))
                return Fail("A project named " + name + " exists already.");

            Directory.CreateDirectory(Path.Combine(projectFolder, sourceLanguage));
            var fileList = new XElement("ProjectFiles");
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                File.Copy(file, Path.Combine(projectFolder, sourceLanguage, fileName), true);
                fileList.Add(new XElement("ProjectFile", new XAttribute("Guid", Guid.NewGuid()), new XAttribute("Name", fileName)));
            }
            foreach (string target in targetLanguages)
                Directory.CreateDirectory(Path.Combine(projectFolder, target));
            var memories = new XElement("TranslationMemories");
            foreach (JToken tm in string.IsNullOrWhiteSpace(translationMemories) ? new JArray() : JArray.Parse(translationMemories))
                memories.Add(new XElement("TranslationMemory", new XAttribute("FilePath", (string)tm["FilePath"] ?? ""), new XAttribute("Penalty", (string)tm["Penalty"] ?? "0")));

            Guid id = Guid.NewGuid();
            string projectFile = Path.Combine(projectFolder, name + ".sdlproj");
            new XDocument(new XElement("Project", new XAttribute("Version", "4.0.0.0"), new XAttribute("Guid", id),
                new XElement("GeneralProjectInfo", new XAttribute("Name", name), new XAttribute("Description", description ?? ""),
                    new XAttribute("StartedAt", DateTime.UtcNow), term.HasValue ? new XAttribute("DueDate", term.Value) : null,
                    string.IsNullOrWhiteSpace(projectTemplate) ? null : new XAttribute("Template", projectTemplate)),
                new XElement("SourceLanguageCode", sourceLanguage),
                new XElement("LanguageDirections", targetLanguages.Select(x => new XElement("LanguageDirection", new XAttribute("Guid", Guid.NewGuid()),
                    new XAttribute("TargetLanguageCode", x), new XAttribute("SourceLanguageCode", sourceLanguage)))),
                fileList, memories,
                new XElement("Termbases", (termbases ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => new XElement("Termbase", new XAttribute("FilePath", x)))))).Save(projectFile);

            XDocument list = XDocument.Load(ProjectsListPath);
            list.Root.Element("Projects").Add(new XElement("ProjectListItem", new XAttribute("Guid", id), new XAttribute("ProjectFilePath", name + "\\" + name + ".sdlproj"),
                new XElement("ProjectInfo", new XAttribute("Name", name), new XAttribute("Status", "Started"), new XAttribute("Description", description ?? ""))));
            list.Save(ProjectsListPath);
            return new KeyValuePair<bool, string>(true, projectFile);
        }

        public void DeleteProject(string projectFilePath)
        {
            XDocument list = XDocument.Load(ProjectsListPath);
            foreach (XElement item in list.Root.Element("Projects").Elements("ProjectListItem").Where(x => SamePath(FullPath((string)x.Attribute("ProjectFilePath")), projectFilePath)).ToList())
                item.Remove();
            list.Save(ProjectsListPath);
            string folder = Path.GetDirectoryName(projectFilePath);
            if (Directory.Exists(folder) && Path.GetFullPath(folder).StartsWith(Path.GetFullPath(ProjectsFolder)))
                Directory.Delete(folder, true);
        }

        public string GetAnalysis(string projectFilePath)
        {
            if (!File.Exists(projectFilePath)) return string.Empty;
            XElement project = XDocument.Load(projectFilePath).Root;
            string source = (string)project.Element("SourceLanguageCode");
            var memory = new HashSet<string>();
            foreach (XElement tm in project.Element("TranslationMemories")?.Elements("TranslationMemory") ?? Enumerable.Empty<XElement>())
            {
                string path = (string)tm.Attribute("FilePath");
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                        memory.Add(line.Split('\t')[0].Trim());
            }
            var result = new JArray();
            foreach (string target in Targets(project))
            {
                decimal[] newC = new decimal[2], repeated = new decimal[2], exact = new decimal[2];
                var seen = new HashSet<string>();
                foreach (KeyValuePair<string, string> file in SourceFiles(project, projectFilePath))
                {
                    foreach (string segment in File.ReadAllLines(file.Value).Select(x => x.Trim()).Where(x => x.Length > 0))
                    {
                        decimal[] bucket = seen.Contains(segment) ? repeated : memory.Contains(segment) ? exact : newC;
                        seen.Add(segment);
                        bucket[0] += Words(segment);
                        bucket[1] += segment.Length;
                    }
                }
                // Context matches are always zero here and no fuzzy bands are given, whereas an
                // analysis in Trados Studio itself reports context matches and fuzzy match bands;
                // only the new, repetition and exact counts are worked out from the files.
                result.Add(new JObject
                {
                    ["SourceLanguage"] = new JObject { ["Iso"] = source },
                    ["TargetLanguage"] = new JObject { ["Iso"] = target },
                    ["ContextWords"] = 0, ["ContextChars"] = 0,
                    ["ExactWords"] = exact[0], ["ExactChars"] = exact[1],
                    ["RepetitionsWords"] = repeated[0], ["RepetitionsChars"] = repeated[1],
                    ["NewWords"] = newC[0], ["NewChars"] = newC[1],
                    ["Fuzzies"] = new JArray()
                });
            }
            return result.ToString(Formatting.None);
        }

        public string GetProjectFiles(string projectFilePath)
        {
            if (!File.Exists(projectFilePath)) return string.Empty;
            XElement project = XDocument.Load(projectFilePath).Root;
            string source = (string)project.Element("SourceLanguageCode");
            DateTime? due = (DateTime?)project.Element("GeneralProjectInfo").Attribute("DueDate");
            var result = new JArray();
            foreach (string target in Targets(project))
            {
                foreach (KeyValuePair<string, string> file in SourceFiles(project, projectFilePath))
                {
                    result.Add(new JObject
                    {
                        ["FileId"] = FileId(file.Key, target),
                        ["FileName"] = Path.GetFileName(file.Value),
                        ["FilePath"] = Path.Combine(Path.GetDirectoryName(projectFilePath), target, Path.GetFileName(file.Value)),
                        ["SourceLanguage"] = source,
                        ["TargetLanguage"] = target,
                        ["Volume"] = Words(File.ReadAllText(file.Value)),
                        ["Term"] = due ?? DateTime.Today
                    });
                }
            }
            return result.ToString(Formatting.None);
        }

        public KeyValuePair<bool, string> PublishProject(string projectFilePath, string server, string userName, string password, string organizationPath)
        {
            try
            {
                XElement project = XDocument.Load(projectFilePath).Root;
                using (var http = new HttpClient())
                {
                    string root = server.TrimEnd('/') + "/";
                    var login = new HttpRequestMessage(HttpMethod.Post, root + "authentication/api/1.0/login") { Content = new StringContent("[\"ProjectServerRestApi\",\"ManagementRestApi\"]", Encoding.UTF8, "application/json") };
                    login.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(userName + ":" + password)));
                    HttpResponseMessage answer = http.SendAsync(login).Result;
                    if (!answer.IsSuccessStatusCode) return Fail("Login refused: " + answer.Content.ReadAsStringAsync().Result);
                    http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", JsonConvert.DeserializeObject<string>(answer.Content.ReadAsStringAsync().Result));

                    JToken organization = JArray.Parse(http.GetStringAsync(root + "api/management/v2/organizations?flatten=true").Result).FirstOrDefault(x => (string)x["Path"] == organizationPath);
                    if (organization == null) return Fail("No organization " + organizationPath + " on the server.");
                    JToken template = JArray.Parse(http.GetStringAsync(root + "api/projectserver/v2/templates").Result).FirstOrDefault();
                    if (template == null) return Fail("The server has no project template.");
                    var body = new JObject { ["Name"] = (string)project.Element("GeneralProjectInfo").Attribute("Name"), ["OrganizationId"] = organization["UniqueId"], ["Description"] = (string)project.Element("GeneralProjectInfo").Attribute("Description"), ["ProjectTemplateId"] = template["Id"] };
                    answer = http.PostAsync(root + "api/projectserver/v2/projects", new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result;
                    if (!answer.IsSuccessStatusCode) return Fail(answer.Content.ReadAsStringAsync().Result);
                    string id = JsonConvert.DeserializeObject<string>(answer.Content.ReadAsStringAsync().Result);

                    var zip = new MemoryStream();
                    using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                        foreach (KeyValuePair<string, string> file in SourceFiles(project, projectFilePath))
                            archive.CreateEntryFromFile(file.Value, Path.GetFileName(file.Value));
                    var content = new ByteArrayContent(zip.ToArray());
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                    answer = http.PostAsync(root + "api/projectserver/v2/projects/" + id + "/files/upload", new MultipartFormDataContent { { content, "file", "files.zip" } }).Result;
                    if (!answer.IsSuccessStatusCode) return Fail(answer.Content.ReadAsStringAsync().Result);
                    return new KeyValuePair<bool, string>(true, id);
                }
            }
            catch (Exception e)
            {
                return Fail(e.GetBaseException().Message);
            }
        }

        public void CreatePackage(string projectFilePath, string studioUserName, DateTime term, string[] fileIds, string packageFolder, string packageSubFolder,
            string comment, bool includeAutoSuggestDictionaries, bool includeMainTranslationMemories, bool removeServerBasedTranslationMemories,
            bool includeTermbases, bool removeAutomatedTranslationProviders)
        {
            XElement project = XDocument.Load(projectFilePath).Root;
            string name = (string)project.Element("GeneralProjectInfo").Attribute("Name");
            string folder = Path.Combine(packageFolder, packageSubFolder);
            Directory.CreateDirectory(folder);
            var files = new List<KeyValuePair<string, string>>();
            foreach (string target in Targets(project))
                foreach (KeyValuePair<string, string> file in SourceFiles(project, projectFilePath))
                    if (fileIds.Contains(FileId(file.Key, target).ToString()))
                        files.Add(new KeyValuePair<string, string>(target, file.Value));
            string package = Path.Combine(folder, name + "_" + (studioUserName ?? "").Replace('\\', '_') + ".sdlppx");
            using (var archive = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> file in files)
                    archive.CreateEntryFromFile(file.Value, file.Key + "/" + Path.GetFileName(file.Value));
                ZipArchiveEntry manifest = archive.CreateEntry(name + ".sdlproj");
                using (var writer = new StreamWriter(manifest.Open()))
                    writer.Write(new XElement("PackageProject", new XAttribute("Name", name), new XAttribute("AssignedTo", studioUserName ?? ""), new XAttribute("DueDate", term),
                        new XAttribute("Comment", comment ?? ""), new XAttribute("IncludeAutoSuggestDictionaries", includeAutoSuggestDictionaries),
                        new XAttribute("IncludeMainTranslationMemories", includeMainTranslationMemories), new XAttribute("RemoveServerBasedTranslationMemories", removeServerBasedTranslationMemories),
                        new XAttribute("IncludeTermbases", includeTermbases), new XAttribute("RemoveAutomatedTranslationProviders", removeAutomatedTranslationProviders),
                        files.Select(x => new XElement("File", new XAttribute("Language", x.Key), new XAttribute("Name", Path.GetFileName(x.Value))))).ToString());
            }
        }

        public KeyValuePair<bool, string[]> RetrieveTermbaseLanguages(string termbaseFilePath)
        {
            try
            {
                string[] names = XDocument.Load(termbaseFilePath).Descendants("language").Select(x => (string)x.Attribute("type")).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToArray();
                return new KeyValuePair<bool, string[]>(true, names);
            }
            catch (Exception e)
            {
                return new KeyValuePair<bool, string[]>(false, new[] { "The termbase can't be read: " + e.Message });
            }
        }

        /// <summary>
        /// What the plugin's "create job / quote in EvvaVo" buttons send to the responder: the project (its id, file, name,
        /// dates, languages and analysis) and the customer chosen in the plugin.
        /// </summary>
        public string JobDescription(string projectFilePath, string customerName, string notes)
        {
            XElement project = XDocument.Load(projectFilePath).Root;
            XElement info = project.Element("GeneralProjectInfo");
            return new JObject
            {
                ["Name"] = (string)info.Attribute("Name"),
                ["Notes"] = notes,
                ["Date"] = (DateTime?)info.Attribute("StartedAt") ?? DateTime.UtcNow,
                ["Term"] = (DateTime?)info.Attribute("DueDate"),
                ["CustomerName"] = customerName,
                ["TradosProjectId"] = (string)project.Attribute("Guid"),
                ["TradosProjectFile"] = projectFilePath,
                ["SourceLanguage"] = new JObject { ["Iso"] = (string)project.Element("SourceLanguageCode") },
                ["TargetLanguages"] = new JArray(Targets(project).Select(x => new JObject { ["Iso"] = x })),
                ["Analysis"] = GetAnalysis(projectFilePath)
            }.ToString(Formatting.None);
        }

        // ----- the project files -----

        private string FullPath(string listed)
        {
            string path = (listed ?? "").Replace('\\', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(path) ? path : Path.Combine(ProjectsFolder, path);
        }

        private static bool SamePath(string a, string b)
        {
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.Ordinal);
        }

        private static IEnumerable<string> Targets(XElement project)
        {
            return project.Element("LanguageDirections").Elements("LanguageDirection").Select(x => (string)x.Attribute("TargetLanguageCode"));
        }

        /// <summary>The project's source files: their ids and paths.</summary>
        private static IEnumerable<KeyValuePair<string, string>> SourceFiles(XElement project, string projectFilePath)
        {
            string folder = Path.Combine(Path.GetDirectoryName(projectFilePath), (string)project.Element("SourceLanguageCode"));
            return (project.Element("ProjectFiles")?.Elements("ProjectFile") ?? Enumerable.Empty<XElement>())
                .Select(x => new KeyValuePair<string, string>((string)x.Attribute("Guid"), Path.Combine(folder, (string)x.Attribute("Name"))))
                .Where(x => File.Exists(x.Value));
        }

        /// <summary>The id of a source file's language file of a target language (stable: made from both).</summary>
        private static Guid FileId(string sourceFileId, string target)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(sourceFileId + "/" + target)));
        }

        private static int Words(string text)
        {
            return (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        private static KeyValuePair<bool, string> Fail(string message)
        {
            return new KeyValuePair<bool, string>(false, message);
        }
    }
}

/*
 * Machine-level settings that must be known before the database is opened: whether the program
 * works in network mode and with which server, and where the local database file lives. They are
 * kept outside the database, as ProgramSettings.xml in the settings folder (Helpers.GetSettingsPath).
 * LoadProgramSettings never fails: a missing or unreadable file gives the defaults (local mode, the
 * default database folder). SaveProgramSettings writes the whole object back.
 */
using NorneVio.Module.BusinessObjects.Enums;
using System;
using System.IO;
using System.Xml.Serialization;

namespace NorneVio.Module.Helpers
{
    public class ProgramSettings
    {
        public const string FileName = "ProgramSettings.xml";

        #region Properties
        /// <summary>
        /// True when the database is on a server (NetworkDatabaseEngine and the NetworkMode*
        /// values), false for the local database file in DatabasePath.
        /// </summary>
        public bool NetworkMode { get; set; }

        public DatabaseEngine NetworkDatabaseEngine { get; set; }

        public string NetworkModeDatabaseServerName { get; set; }

        public string NetworkModeDatabaseServerUserName { get; set; }

        public string NetworkModeDatabaseServerUserPassword { get; set; }

        public string NetworkModeDatabaseName { get; set; }

        public string NetworkUserName { get; set; }

        /// <summary>
        /// Folder of the local database file; empty means the default folder beside the program.
        /// </summary>
        public string DatabasePath { get; set; }
        #endregion

        /// <summary>
        /// Full path of the settings file.
        /// </summary>
        public static string GetSettingsFilePath()
        {
            return Path.Combine(Helpers.GetSettingsPath(), FileName);
        }

        /// <summary>
        /// Reads the settings file. Any problem (no file yet, damaged content, no access) gives a
        /// new object with the defaults, so callers always get an instance.
        /// </summary>
        public static ProgramSettings LoadProgramSettings()
        {
            try
            {
                string file = GetSettingsFilePath();
                if (File.Exists(file))
                {
                    using (FileStream stream = File.OpenRead(file))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ProgramSettings));
                        ProgramSettings settings = serializer.Deserialize(stream) as ProgramSettings;
                        if (settings != null)
                            return settings;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new ProgramSettings();
        }

        /// <summary>
        /// Writes this object to the settings file, replacing it. The new content goes to a
        /// temporary file first, so a failed write leaves the old settings intact.
        /// </summary>
        public void SaveProgramSettings()
        {
            string file = GetSettingsFilePath();
            string directory = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            string tempFile = file + ".tmp";
            using (FileStream stream = File.Create(tempFile))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProgramSettings));
                serializer.Serialize(stream, this);
            }
            if (File.Exists(file))
                File.Delete(file);
            File.Move(tempFile, file);
        }
    }
}

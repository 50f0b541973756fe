// Stand-in for DevExpress.Compression (ZipArchive): builds a real zip through System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace DevExpress.Compression
{
    public class ZipArchive : IDisposable
    {
        readonly List<KeyValuePair<string, Func<byte[]>>> entries = new List<KeyValuePair<string, Func<byte[]>>>();

        /// <summary>
        /// This stub's AddByteArray and AddFile return nothing, while DevExpress's return the item
        /// they added (ZipByteArrayItem, ZipFileItem), on which a caller can set further options.
        /// </summary>
        public void AddByteArray(string name, byte[] content)
        {
            byte[] copy = content ?? new byte[0];
            entries.Add(new KeyValuePair<string, Func<byte[]>>(name, () => copy));
        }

        public void AddFile(string path)
        {
            AddFile(path, null);
        }

        /// <summary>Adds the file under the given folder inside the archive; the file is read when the archive is saved.</summary>
        public void AddFile(string path, string archivePath)
        {
            string name = Path.GetFileName(path);
            if (!string.IsNullOrEmpty(archivePath)) name = archivePath.TrimEnd('/', '\\') + "/" + name;
            entries.Add(new KeyValuePair<string, Func<byte[]>>(name, () => File.ReadAllBytes(path)));
        }

        public void Save(Stream stream)
        {
            using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (KeyValuePair<string, Func<byte[]>> entry in entries)
                {
                    byte[] data = entry.Value();
                    using (Stream target = zip.CreateEntry(entry.Key.Replace('\\', '/')).Open())
                    {
                        target.Write(data, 0, data.Length);
                    }
                }
            }
        }

        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                Save(stream);
            }
        }

        public void Dispose()
        {
            entries.Clear();
        }
    }
}

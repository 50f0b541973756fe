/*
 * Keeps an uploaded file's name and bytes in memory and implements XAF's IFileData, so file
 * editors can load, save and clear it. LoadFromStream reads Content whole from the stream and
 * SaveToStream writes it back. When the public InvoiceIn field is set, every FileName change also
 * touches that invoice's Notes.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;
using System.IO;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent()]
    [XafDisplayName("File")]
    public class NPFileData : IObjectSpaceLink, IFileData
    {
        private IObjectSpace objectSpace;

        public NorneVio.Module.BusinessObjects.Doc.InvoiceIn InvoiceIn;

        private String fFileName;

        public NPFileData()
        {
        }

        public String FileName
        {
            get { return this.fFileName; }
            set
            {
                this.fFileName = value;
                // Appends a dot to Notes and then restores the saved value, so Notes goes through
                // two assignments but ends unchanged.
                if (this.InvoiceIn != null)
                {
                    String s = this.InvoiceIn.Notes;
                    this.InvoiceIn.Notes += ".";
                    this.InvoiceIn.Notes = s;
                }
            }
        }

        [Browsable(false)]
        public Byte[] Content { get; set; }

        /// <summary>
        /// Reports 0 when Content is null, so an empty holder has size zero.
        /// </summary>
        public Int32 Size
        {
            get
            {
                if (this.Content != null)
                {
                    return this.Content.Length;
                }
                return 0;
            }
        }

        public void LoadFromStream(String fileName, Stream stream)
        {
            Guard.ArgumentNotNull(stream, "stream");
            Guard.ArgumentNotNullOrEmpty(fileName, "fileName");

            this.FileName = fileName;

            // The buffer is sized from stream.Length, so the stream must support Length.
            Byte[] bytes = new Byte[stream.Length];
            Int32 offset = 0;
            Int32 read;
            while (offset < bytes.Length && (read = stream.Read(bytes, offset, bytes.Length - offset)) > 0)
            {
                offset += read;
            }
            this.Content = bytes;
        }

        public void SaveToStream(Stream stream)
        {
            // A cleared or never-loaded holder has an empty name, so saving it throws
            // InvalidOperationException.
            if (String.IsNullOrEmpty(this.FileName))
            {
                throw new InvalidOperationException();
            }
            stream.Write(this.Content, 0, this.Size);
            stream.Flush();
        }

        public void Clear()
        {
            this.Content = null;
            // Goes through the FileName setter, so clearing also touches InvoiceIn.Notes when
            // InvoiceIn is set.
            this.FileName = string.Empty;
        }

        public override string ToString()
        {
            return this.FileName;
        }

        #region IObjectSpaceLink
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return this.objectSpace; }
            set { this.objectSpace = value; }
        }
        #endregion
    }
}

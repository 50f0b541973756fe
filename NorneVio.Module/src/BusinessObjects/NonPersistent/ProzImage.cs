/*
 * Describes one image by media id, size and media type. It is a non-persistent domain component
 * with no logic, filled straight from JSON.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// An image from the Media API
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzImage
    {
        public Int32 media_id { get; set; }
        public Int32 size { get; set; }
        public string media_type { get; set; }
    }
}

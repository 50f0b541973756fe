/*
 * Describes a software application by name and version and links it to contractors through two
 * separate many-to-many lists, one per named association.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DevExpress.Persistent.Base.ImageName("spr.softwarepro")]
    [DevExpress.ExpressApp.DC.XafDisplayName("Software application")]
    public class SoftwareApplication : EntityBaseSpr
    {
        public SoftwareApplication(Session session) : base(session) { }

        #region Fields
        private string fVersion;
        #endregion

        #region Properties
        [DevExpress.ExpressApp.DC.XafDisplayName("Version"), DevExpress.Xpo.Size(50)]
        public string Version { get => fVersion; set => SetPropertyValue(nameof(Version), ref fVersion, value); }

        /// <summary>
        /// Both lists are captioned "Contractors", and only the association names, matched on the
        /// Contractor side, keep them apart. GetCollection takes the property name from the calling
        /// member.
        /// </summary>
        [Association("Contractor-ProfSoftware")]
        [DevExpress.ExpressApp.DC.XafDisplayName("Contractors")]
        public XPCollection<Contractor> ContractorCollection1 { get { return GetCollection<Contractor>(); } }

        [Association("Contractor-OtherSoftware")]
        [DevExpress.ExpressApp.DC.XafDisplayName("Contractors")]
        public XPCollection<Contractor> ContractorCollection2 { get { return GetCollection<Contractor>(); } }
        #endregion

    }
}

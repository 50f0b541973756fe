/*
 * How document numbers are built: one sequence per client code, one common sequence following the
 * user's setting, separate sequences per organization, numbers cascaded from the parent document,
 * or one general sequence. PerClientCode at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum NumberingSystem
    {
        [XafDisplayName("Per client code")]
        PerClientCode = 0,
        [XafDisplayName("Common, per user setting")]
        CommonPerUserSetting = 1,
        [XafDisplayName("Separate by organization")]
        SeparateByOrganization = 2,
        [XafDisplayName("Cascade")]
        Cascade = 3,
        [XafDisplayName("General sequential")]
        GeneralSequential = 4
    }
}

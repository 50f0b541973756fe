/*
 * Keeps application settings as rows keyed by a parameter name, each row with separate integer,
 * text, yes/no, decimal and date columns, and offers static typed getters and savers for them.
 * Every operation comes in two forms. One takes the XafApplication stored under the ValueManager
 * entry "evvavoApplication", opens a throwaway object space and, when saving, commits at once.
 * The other works inside an object space the caller passes in and never commits. Each call first
 * checks Read or Write permission on AppSetting, and returns a default or does nothing when that
 * is refused.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;

namespace NorneVio.Module.BusinessObjects.Other
{
	/// <summary>
	/// As an XPLiteObject it carries no optimistic-locking or deferred-deletion column, only the
	/// properties declared here.
	/// </summary>
	[XafDisplayNameAttribute("Application setting"), VisibleInReports(false), VisibleInDashboards(false)]
	public class AppSetting: XPLiteObject
	{
        /// <summary>
        /// Key(true) has the database generate the identifier on insert, so the save methods never
        /// set it.
        /// </summary>
        [Key(true)]
        public Int32 Id { get; set; }

        /// <summary>
        /// The lookup key. Nothing enforces uniqueness, and when several rows share a name every
        /// getter and saver uses the first one the object space yields.
        /// </summary>
        public string ParameterName { get; set; }

        public Int32 ValueInt { get; set; }

        /// <summary>
        /// Widened to 4000 characters; this column also carries identifiers, which GetGuidValue
        /// parses back from text.
        /// </summary>
        [Size(4000)]
        public string ValueString { get; set; }

        public Boolean ValueBool { get; set; }

        public Decimal ValueDecimal { get; set; }

        /// <summary>
        /// Nullable, so a row created by another saver holds no date; the date getters treat null
        /// like a missing row.
        /// </summary>
        public DateTime? ValueDate { get; set; }

        /// <summary>
        /// Parameter name of the yes/no setting that marks the invoice detail tour as seen.
        /// </summary>
        public const string AdornerInvoiceDetail = "AdornerInvoiceDetail";

        public AppSetting(Session session) : base(session) { }
        
        #region get

        /// <summary>
        /// Returns defValue when no application is stored, Read is refused or no row has the name.
        /// A row that exists but was only written through another saver returns its ValueString,
        /// which may be null rather than defValue.
        /// </summary>
        public static string GetStringValue(string par, string defValue = "")
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return defValue; }
            // A fresh object space per call, disposed on leaving the block, so the lookup sees
            // only stored data and none of the uncommitted changes in other object spaces.
            using (var os = vm.Value.CreateObjectSpace())
            {
                // Permission is checked for the type, not the single row; to the caller a refusal
                // looks the same as a missing setting.
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
                // GetObjects loads every AppSetting and the name match runs in memory with
                // ordinal, case-sensitive equality, so "Rate" and "rate" are different settings.
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { return sett.ValueString; }
            }
            return defValue;
        }

        /// <summary>
        /// Same lookup inside the caller's object space. Passing true as the transaction flag makes
        /// rows created or changed there but not yet committed visible, so a value saved through an
        /// os overload can be read back before CommitChanges.
        /// </summary>
        public static string GetStringValue(DevExpress.ExpressApp.IObjectSpace os, string par, string defValue = "")
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { return sett.ValueString; }
            return defValue;
        }

        /// <summary>
        /// Returns null when there is no application or no row, but Guid.Empty when Read is refused
        /// or the text does not parse. Example: ValueString "abc" fails TryParse, which leaves res
        /// at default(Guid), so Guid.Empty comes back as a non-null value.
        /// </summary>
        public static Guid? GetGuidValue(string par)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return null; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return Guid.Empty; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                {
                    Guid res;
                    Guid.TryParse(sett.ValueString, out res);
                    return res;
                }
            }
            return null;
        }

        /// <summary>
        /// Same three outcomes as the overload above, and it also sees pending changes in os.
        /// </summary>
        public static Guid? GetGuidValue(DevExpress.ExpressApp.IObjectSpace os, string par)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return Guid.Empty; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            {
                Guid res;
                Guid.TryParse(sett.ValueString, out res);
                return res;
            }
            return null;
        }

        /// <summary>
        /// Returns defValue only when the row is absent or unreachable; an existing row whose
        /// ValueInt was never set yields 0. Example: after SaveStringValue("X", "a"),
        /// GetIntValue("X", 5) finds that row and returns 0, not 5.
        /// </summary>
        public static int GetIntValue(string par, int defValue = 0)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return defValue; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { return sett.ValueInt; }
            }
            return defValue;
        }

        /// <summary>
        /// Object-space form of GetIntValue with the same fallbacks, and it includes uncommitted
        /// rows of os.
        /// </summary>
        public static int GetIntValue(DevExpress.ExpressApp.IObjectSpace os, string par, int defValue = 0)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { return sett.ValueInt; }
            return defValue;
        }

        /// <summary>
        /// Decimal counterpart of GetIntValue: an existing row with no decimal set gives 0m instead
        /// of defValue.
        /// </summary>
        public static decimal GetDecimalValue(string par, decimal defValue = 0)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return defValue; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { return sett.ValueDecimal; }
            }
            return defValue;
        }

        public static decimal GetDecimalValue(DevExpress.ExpressApp.IObjectSpace os, string par, decimal defValue = 0)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { return sett.ValueDecimal; }
            return defValue;
        }

        /// <summary>
        /// Falls back to DateTime.Today, the local date at midnight, whenever no date is stored: no
        /// application, refused Read, no row, or a row whose ValueDate is null.
        /// </summary>
        public static DateTime GetDateValue(string par)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return DateTime.Today; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return DateTime.Today; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { if (sett.ValueDate != null) { return sett.ValueDate.Value; } }
            }
            return DateTime.Today;
        }

        /// <summary>
        /// Same Today fallback, evaluated inside the caller's object space.
        /// </summary>
        public static DateTime GetDateValue(DevExpress.ExpressApp.IObjectSpace os, string par)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return DateTime.Today; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { if (sett.ValueDate != null) { return sett.ValueDate.Value; } }
            return DateTime.Today;
        }

        /// <summary>
        /// An existing row that was never written through SaveBoolValue returns false, whatever
        /// defValue is.
        /// </summary>
        public static bool GetBoolValue(string par, bool defValue = false)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return defValue; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { return sett.ValueBool; }
            }
            return defValue;
        }

        public static bool GetBoolValue(DevExpress.ExpressApp.IObjectSpace os, string par, bool defValue = false)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { return sett.ValueBool; }
            return defValue;
        }

        /// <summary>
        /// Works like the other GetDateValue but with a fallback the caller chooses. A row with a
        /// null ValueDate also yields defValue, whereas the int, decimal and bool getters return
        /// the column's zero value for an existing row.
        /// </summary>
        public static DateTime GetDateValue(string par, DateTime defValue)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return defValue; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett != null)
                { if (sett.ValueDate != null) { return sett.ValueDate.Value; } }
            }
            return defValue;
        }

        public static DateTime GetDateValue(DevExpress.ExpressApp.IObjectSpace os, string par, DateTime defValue)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Read")) { return defValue; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett != null)
            { if (sett.ValueDate != null) { return sett.ValueDate.Value; } }
            return defValue;
        }

        #endregion
        #region save

        /// <summary>
        /// Updates the first row with the name, or creates one, and then commits in its own object
        /// space. It returns without any signal to the caller when no application is stored or
        /// Write is refused.
        /// </summary>
        public static void SaveIntValue(string par, Int32 value)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett == null)
                {
                    // A new row gets only the name and this value; its other value columns keep
                    // their defaults (0, null, false, 0m, no date).
                    sett = os.CreateObject<AppSetting>();
                    sett.ParameterName = par;
                }
                sett.ValueInt = value;
                // The value properties are plain auto-properties that raise no change
                // notification, so Save is what marks the object for storing, and CommitChanges
                // then writes it.
                sett.Save();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Same create-or-update inside the caller's object space, but without committing. The
        /// change is stored only when the caller commits os.
        /// </summary>
        public static void SaveIntValue(DevExpress.ExpressApp.IObjectSpace os, string par, Int32 value)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
            // Because uncommitted rows are included, two saves of one name in the same os before a
            // commit update one row rather than creating two.
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett == null)
            {
                sett = os.CreateObject<AppSetting>();
                sett.ParameterName = par;
            }
            sett.ValueInt = value;
            sett.Save();
        }

        /// <summary>
        /// Decimal create-or-update that commits at once; the other value columns of an existing
        /// row are left as they were.
        /// </summary>
        public static void SaveDecimalValue(string par, Decimal value)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett == null)
                {
                    sett = os.CreateObject<AppSetting>();
                    sett.ParameterName = par;
                }
                sett.ValueDecimal = value;
                sett.Save();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Decimal create-or-update whose commit is left to the caller.
        /// </summary>
        public static void SaveDecimalValue(DevExpress.ExpressApp.IObjectSpace os, string par, Decimal value)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett == null)
            {
                sett = os.CreateObject<AppSetting>();
                sett.ParameterName = par;
            }
            sett.ValueDecimal = value;
            sett.Save();
        }

        /// <summary>
        /// Text create-or-update that commits at once. It is also how an identifier is stored, as
        /// its string form, for GetGuidValue to read.
        /// </summary>
        public static void SaveStringValue(string par, string value)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett == null)
                {
                    sett = os.CreateObject<AppSetting>();
                    sett.ParameterName = par;
                }
                sett.ValueString = value;
                sett.Save();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Text create-or-update in the caller's object space, not stored until the caller commits.
        /// </summary>
        public static void SaveStringValue(DevExpress.ExpressApp.IObjectSpace os, string par, string value)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett == null)
            {
                sett = os.CreateObject<AppSetting>();
                sett.ParameterName = par;
            }
            sett.ValueString = value;
            sett.Save();
        }

        /// <summary>
        /// Yes/no create-or-update that commits in its own object space.
        /// </summary>
        public static void SaveBoolValue(string par, bool value)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett == null)
                {
                    sett = os.CreateObject<AppSetting>();
                    sett.ParameterName = par;
                }
                sett.ValueBool = value;
                sett.Save();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Yes/no create-or-update that waits for the caller's commit.
        /// </summary>
        public static void SaveBoolValue(DevExpress.ExpressApp.IObjectSpace os, string par, bool value)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett == null)
            {
                sett = os.CreateObject<AppSetting>();
                sett.ParameterName = par;
            }
            sett.ValueBool = value;
            sett.Save();
        }

        /// <summary>
        /// Stores the DateTime as passed, time of day included, so the date getters can return a
        /// value with a time part.
        /// </summary>
        public static void SaveDateValue(string par, DateTime value)
        {
            var vm = ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (vm.Value == null) { return; }
            using (var os = vm.Value.CreateObjectSpace())
            {
                if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
                var sett = os.GetObjects<AppSetting>().FirstOrDefault(x => x.ParameterName == par);
                if (sett == null)
                {
                    sett = os.CreateObject<AppSetting>();
                    sett.ParameterName = par;
                }
                sett.ValueDate = value;
                sett.Save();
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Once ValueDate is non-null, later date reads stop falling back to Today or defValue.
        /// </summary>
        public static void SaveDateValue(DevExpress.ExpressApp.IObjectSpace os, string par, DateTime value)
        {
            if (!DevExpress.ExpressApp.SecuritySystem.IsGranted(os, typeof(AppSetting), "Write")) { return; }
            var sett = os.GetObjects<AppSetting>(null, true).FirstOrDefault(x => x.ParameterName == par);
            if (sett == null)
            {
                sett = os.CreateObject<AppSetting>();
                sett.ParameterName = par;
            }
            sett.ValueDate = value;
            sett.Save();
        }
        #endregion
    }
}

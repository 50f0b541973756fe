/*
 * Declares a contract for any object that holds a database name as a string that can be both read
 * and assigned.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using System.ComponentModel.DataAnnotations;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.CloneObject;

namespace NorneVio.Module.BusinessObjects
{
    public interface IDatabaseNameParameter
    {
        /// <summary>
        /// Implementers must provide a setter as well as a getter.
        /// </summary>
        string DatabaseName { get; set; }
    }
}

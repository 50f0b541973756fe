/*
 * Declares the shape of a lookup record, a Guid key plus a name, so code can handle lookups of any
 * type through one interface. EntityBaseSpr meets it with the Id inherited from EntityBase and its
 * own Name.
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
using System;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.CloneObject;
using System.Runtime.InteropServices;

namespace NorneVio.Module.BusinessObjects.Base
{
    public interface IEntityBaseSpr
    {
        Guid Id { get; set; }
        string Name { get; set; }
    }
}

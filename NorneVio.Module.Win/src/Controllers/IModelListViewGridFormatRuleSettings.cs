/*
 * Adds a browsable string property, GridFormattingSettings, to an application model interface for
 * grid format rule settings.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.Win.Controllers {
    public interface IModelListViewGridFormatRuleSettings {
        [System.ComponentModel.Browsable(true)]
        String GridFormattingSettings { get; set; }
    }
}

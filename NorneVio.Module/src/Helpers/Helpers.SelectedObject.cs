/*
 * Turns whatever a list editor reports as the selected row into a business object of type T. That
 * row may be the object itself, an instant-feedback record looked up by its key, or an XPO
 * data-view record resolved through the object space.
 */
using System;

using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Layout;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.Utils;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {
        public static T GetSelectedObjectByType<T>(this object selectedObject, IObjectSpace objectSpace)
        {
            // Any other input, including null, leaves this default, which is null for reference
            // types.
            T result = default(T);

            // This is checked first, so an object already of type T passes through without
            // touching the object space.
            if (selectedObject is T)
            {
                result = (T)selectedObject;
            }
            else if (selectedObject is XafInstantFeedbackRecord)
            {
                // Instant-feedback records carry only the key, so the object is fetched from the
                // object space by that key.
                result = objectSpace.GetObjectByKey<T>(((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
            }
            else if (selectedObject is XpoDataViewRecord)
            {
                result = (T)objectSpace.GetObject(selectedObject);
            }

            return result;
        }

        static DateTime ProcessExceptionLastTime = DateTime.Now;
    }
}

/*
 * Lists the interface languages that can be picked, plus Auto.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ApplicationLanguage
    {
        /// <summary>
        /// Auto comes first, so it is 0, and the others follow implicitly from 1 to 8. Inserting a
        /// member anywhere but at the end renumbers every member after it.
        /// </summary>
        Auto, 
        [ImageName("flag.us")]
        English,
        [ImageName("flag.ru")]
        Russian,
        [ImageName("flag.fr")]
        French,
        [ImageName("flag.pl")]
        Polish,
        [ImageName("flag.es")]
        Spanish,
        [ImageName("flag.de")]
        German,
        [ImageName("flag.it")]
        Italian,
        [ImageName("flag.br")]
        [XafDisplayName("Portuguese (Brazil)")]
        Brazilian
    }
}

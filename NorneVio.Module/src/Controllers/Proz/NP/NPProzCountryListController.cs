/*
 * Shows a list of countries that Module.Helpers.SessionParametersProz supplies, without storing
 * them in the database. On activation the controller subscribes to the non-persistent object
 * space's ObjectsGetting event. Once the view controls exist, it fills its list. Whenever the
 * object space asks for countries, the handler returns that list. On deactivation it unsubscribes.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzCountryListController : ViewController<ListView>
    {
        private int pageNumber;

        /// <summary>
        /// Starts empty, so an ObjectsGetting request that arrives before LoadData runs gets an
        /// empty collection rather than null.
        /// </summary>
        private List<Module.BusinessObjects.NonPersistent.ProzCountry> list;

        public NPProzCountryListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzCountry);

            list = new List<Module.BusinessObjects.NonPersistent.ProzCountry>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzCountryListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzCountries();

            // Refresh makes the object space ask for its objects again, so the view picks up the
            // list just assigned.
            ObjectSpace.Refresh();
        }

        private void NPProzCountryListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzCountry))
            {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                LoadData();
            }
        }

        protected override void OnDeactivated()
        {
            // Removes the handler attached in OnActivated, so a deactivated controller no longer
            // answers object requests.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzCountryListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}

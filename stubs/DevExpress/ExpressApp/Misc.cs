// Stand-in for the smaller DevExpress.ExpressApp namespaces (Templates, Layout, Data, Updating and the ones the code only imports): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Xpo;

namespace DevExpress.ExpressApp.Templates
{
    public enum ActionItemPaintStyle
    {
        Default,
        Caption,
        Image,
        CaptionAndImage
    }

    /// <summary>A place in a template where actions of one category are shown.</summary>
    public interface IActionContainer
    {
        string ContainerId { get; }
        ReadOnlyCollection<ActionBase> Actions { get; }
        void Register(ActionBase action);
        void Clear();
    }

    /// <summary>The form or control that shows a frame.</summary>
    public interface IFrameTemplate
    {
        ICollection<IActionContainer> GetContainers();
        IActionContainer DefaultContainer { get; }
        void SetView(View view);
    }

    /// <summary>The form that shows a window.</summary>
    public interface IWindowTemplate : IFrameTemplate
    {
        void SetCaption(string caption);
        void SetStatus(ICollection<string> statusMessages);
        bool IsSizeable { get; set; }
    }

    /// <summary>A form or control that holds a view.</summary>
    public interface IViewHolder
    {
        View View { get; }
    }
}

namespace DevExpress.ExpressApp.Layout
{
    public enum FlowDirection
    {
        Horizontal,
        Vertical
    }

    /// <summary>Places the view items of a detail or dashboard view; the platform layer builds the control.</summary>
    public abstract class LayoutManager : IDisposable
    {
        public object Container { get; protected set; }

        public virtual object LayoutControls(IModelNode layoutInfo, IEnumerable<ViewItem> viewItems)
        {
            return Container;
        }

        public virtual void BreakLinksToControls()
        {
            Container = null;
        }

        public virtual void Dispose()
        {
            BreakLinksToControls();
        }
    }
}

namespace DevExpress.ExpressApp.Data
{
    /// <summary>Marks the key property of a non-persistent class.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class KeyAttribute : Attribute
    {
        public KeyAttribute()
        {
        }

        public KeyAttribute(bool autoGenerate)
        {
            AutoGenerate = autoGenerate;
        }

        public bool AutoGenerate { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Updating
{
    /// <summary>A module's database update steps; CurrentDBVersion is the version stored before the update.</summary>
    public abstract class ModuleUpdater
    {
        protected ModuleUpdater(IObjectSpace objectSpace, Version currentDBVersion)
        {
            ObjectSpace = objectSpace;
            CurrentDBVersion = currentDBVersion;
        }

        public IObjectSpace ObjectSpace { get; private set; }
        public Version CurrentDBVersion { get; private set; }

        public virtual void UpdateDatabaseBeforeUpdateSchema()
        {
        }

        public virtual void UpdateDatabaseAfterUpdateSchema()
        {
        }

        /// <summary>Runs SQL on the database; with suppressExceptions errors are ignored.</summary>
        protected int ExecuteNonQueryCommand(string commandText, bool suppressExceptions)
        {
            try
            {
                return (ObjectSpace as XPObjectSpace)?.ExecuteNonQuery(commandText) ?? 0;
            }
            catch (Exception)
            {
                if (!suppressExceptions) throw;
                return 0;
            }
        }

        /// <summary>Runs SQL that returns one value; with suppressExceptions errors give null.</summary>
        protected object ExecuteScalarCommand(string commandText, bool suppressExceptions)
        {
            try
            {
                return (ObjectSpace as XPObjectSpace)?.ExecuteScalar(commandText);
            }
            catch (Exception)
            {
                if (!suppressExceptions) throw;
                return null;
            }
        }

        protected int DropColumn(string tableName, string columnName)
        {
            return ExecuteNonQueryCommand("ALTER TABLE [" + tableName + "] DROP COLUMN [" + columnName + "]", true);
        }

        protected int DropTable(string tableName, bool suppressExceptions)
        {
            return ExecuteNonQueryCommand("DROP TABLE [" + tableName + "]", suppressExceptions);
        }

        protected int DropConstraint(string tableName, string constraintName)
        {
            return ExecuteNonQueryCommand("ALTER TABLE [" + tableName + "] DROP CONSTRAINT [" + constraintName + "]", true);
        }
    }

    /// <summary>What stops the database from being used by the running modules.</summary>
    public class CompatibilityError
    {
        public CompatibilityError(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>Runs every module's updaters in one updating object space and commits.</summary>
    public class DatabaseUpdater
    {
        public DatabaseUpdater(IObjectSpaceProvider objectSpaceProvider, IEnumerable<ModuleBase> modules, string applicationName)
        {
            ObjectSpaceProvider = objectSpaceProvider;
            Modules = modules.ToList();
            ApplicationName = applicationName;
        }

        public IObjectSpaceProvider ObjectSpaceProvider { get; private set; }
        public IList<ModuleBase> Modules { get; private set; }
        public string ApplicationName { get; private set; }

        /// <summary>What keeps the database from being used as it is: a module whose stored version is missing or older than the running one (null when none).</summary>
        public CompatibilityError CheckCompatibility()
        {
            if (ObjectSpaceProvider == null) return null;
            using (IObjectSpace objectSpace = ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
            {
                var moduleInfos = objectSpace.GetObjects<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>();
                foreach (ModuleBase module in Modules)
                {
                    var info = moduleInfos.FirstOrDefault(x => x.Name == module.Name);
                    Version stored;
                    if (info == null || !Version.TryParse(info.Version, out stored)) return new CompatibilityError("The database has no version of the module " + module.Name + ": it must be updated.");
                    if (module.Version != null && stored < module.Version) return new CompatibilityError("The database version of the module " + module.Name + " (" + stored + ") is older than the application's (" + module.Version + "): it must be updated.");
                }
            }
            return null;
        }

        public void Update()
        {
            if (ObjectSpaceProvider == null) return;
            using (IObjectSpace objectSpace = ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                var moduleInfos = objectSpace.GetObjects<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>();
                var updaters = new List<ModuleUpdater>();
                foreach (ModuleBase module in Modules)
                {
                    var info = moduleInfos.FirstOrDefault(x => x.Name == module.Name);
                    Version stored = info != null && Version.TryParse(info.Version, out Version parsed) ? parsed : new Version(0, 0, 0, 0);
                    updaters.AddRange(module.GetModuleUpdaters(objectSpace, stored) ?? Enumerable.Empty<ModuleUpdater>());
                }
                foreach (ModuleUpdater updater in updaters) updater.UpdateDatabaseBeforeUpdateSchema();
                ObjectSpaceProvider.UpdateSchema();
                foreach (ModuleUpdater updater in updaters) updater.UpdateDatabaseAfterUpdateSchema();
                foreach (ModuleBase module in Modules)
                {
                    var info = moduleInfos.FirstOrDefault(x => x.Name == module.Name) ?? objectSpace.CreateObject<DevExpress.ExpressApp.Xpo.Updating.ModuleInfo>();
                    info.Name = module.Name;
                    info.Version = module.Version?.ToString();
                    info.AssemblyFileName = module.GetType().Assembly.GetName().Name;
                }
                objectSpace.CommitChanges();
            }
        }
    }
}

namespace DevExpress.ExpressApp.Config
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Controllers
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Localization
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Filtering
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}


// Stand-in for DevExpress.ExpressApp.ConditionalAppearance (rules from the model and from code): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public enum AppearanceContext
    {
        Any,
        DetailView,
        ListView,
        LookupListView
    }

    /// <summary>What one appearance rule says: where it applies, when, and the look it gives.</summary>
    public interface IAppearanceRuleProperties
    {
        string AppearanceItemType { get; set; }
        string TargetItems { get; set; }
        string Context { get; set; }
        string Criteria { get; set; }
        string Method { get; set; }
        int Priority { get; set; }
        Type DeclaringType { get; }
        FontStyle? FontStyle { get; set; }
        Color? FontColor { get; set; }
        Color? BackColor { get; set; }
        ViewItemVisibility? Visibility { get; set; }
        bool? Enabled { get; set; }
    }

    public interface IModelAppearanceRule : IModelNode, IAppearanceRuleProperties
    {
        string Id { get; set; }
    }

    public interface IModelAppearanceRules : IModelNode, IModelList<IModelAppearanceRule>
    {
    }

    /// <summary>Extends a class node of the application model with its appearance rules.</summary>
    public interface IModelConditionalAppearance : IModelNode
    {
        IModelAppearanceRules AppearanceRules { get; }
    }

    public class CollectAppearanceRulesEventArgs : EventArgs
    {
        private readonly List<IAppearanceRuleProperties> appearanceRules = new List<IAppearanceRuleProperties>();

        public CollectAppearanceRulesEventArgs()
        {
        }

        public List<IAppearanceRuleProperties> AppearanceRules
        {
            get { return appearanceRules; }
        }
    }

    /// <summary>Collects the rules of the view's class (model and code) and applies them to the view's items.</summary>
    public class AppearanceController : DevExpress.ExpressApp.ViewController
    {
        private List<IAppearanceRuleProperties> rulesCache;

        public event EventHandler<CollectAppearanceRulesEventArgs> CollectAppearanceRules;

        /// <summary>The rules collected at the last refresh: those from code handlers.</summary>
        public IList<IAppearanceRuleProperties> Rules
        {
            get
            {
                if (rulesCache == null)
                {
                    rulesCache = CollectRules();
                }
                return rulesCache;
            }
        }

        public void ResetRulesCache()
        {
            rulesCache = null;
        }

        public virtual void Refresh()
        {
            rulesCache = CollectRules();
        }

        protected virtual List<IAppearanceRuleProperties> CollectRules()
        {
            CollectAppearanceRulesEventArgs args = new CollectAppearanceRulesEventArgs();
            EventHandler<CollectAppearanceRulesEventArgs> handler = CollectAppearanceRules;
            if (handler != null)
            {
                handler(this, args);
            }
            return new List<IAppearanceRuleProperties>(args.AppearanceRules);
        }
    }

    public sealed class ConditionalAppearanceModule : DevExpress.ExpressApp.ModuleBase
    {
        public ConditionalAppearanceModule()
        {
        }
    }
}

// Stand-in for DevExpress.ExpressApp.ConditionalAppearance (rules from the model and from code): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    /// <summary>
    /// Gathers the appearance rules for a view's business class from the model's class nodes,
    /// walking from the view's type up through its base types, and adds the rules that
    /// CollectAppearanceRules handlers supply; the result is cached until the next activation, a
    /// reset or a Refresh. GetAppearance filters the cached rules by item type, target, context,
    /// declaring type, criteria and method. It then goes through the matches in ascending Priority,
    /// so a later rule overwrites each value it sets. ApplyAppearance runs on activation, on
    /// control creation and on changes to the current object, the selection or the object space. It
    /// turns Enabled and Visibility into editor and action switches under one key and repaints a
    /// list grid, whose RowCellStyle handler reads colours and font style per cell.
    /// </summary>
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

    /// <summary>A model rule's DeclaringType is the class whose node holds it.</summary>
    [DevExpress.ExpressApp.DC.DomainLogic(typeof(IModelAppearanceRule))]
    public static class ModelAppearanceRuleLogic
    {
        public static Type Get_DeclaringType(IModelAppearanceRule rule)
        {
            for (IModelNode node = rule != null ? rule.Parent : null; node != null; node = node.Parent)
            {
                IModelClass modelClass = node as IModelClass;
                if (modelClass != null)
                {
                    return modelClass.TypeInfo != null ? modelClass.TypeInfo.Type : null;
                }
            }
            return null;
        }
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

    /// <summary>The look that the rules give one item (a property, a column, an action) for one object; null: not set by any rule.</summary>
    public class AppearanceState
    {
        public Color? BackColor { get; set; }
        public Color? FontColor { get; set; }
        public FontStyle? FontStyle { get; set; }
        public ViewItemVisibility? Visibility { get; set; }
        public bool? Enabled { get; set; }

        public bool IsEmpty
        {
            get { return !BackColor.HasValue && !FontColor.HasValue && !FontStyle.HasValue && !Visibility.HasValue && !Enabled.HasValue; }
        }
    }

    /// <summary>
    /// Collects the appearance rules of the view's class (the class nodes' AppearanceRules in the
    /// model, for the class and its base classes, plus the rules CollectAppearanceRules handlers
    /// add) and works out what they say for an object. In a detail view it applies them itself:
    /// property editors get AllowEdit["ByAppearanceRules"], the frame's actions get
    /// Enabled/Active["ByAppearanceRules"]; colours, fonts and visibility are for the Windows
    /// Forms layer to paint, through GetAppearance (per object and item: column id, property
    /// editor id or action id) and the AppearanceApplied event raised whenever they may have
    /// changed.
    /// </summary>
    public class AppearanceController : DevExpress.ExpressApp.ViewController
    {
        public const string AppearanceKey = "ByAppearanceRules";

        private List<IAppearanceRuleProperties> rulesCache;
        private readonly Dictionary<string, DevExpress.Data.Filtering.CriteriaOperator> parsedCriteria = new Dictionary<string, DevExpress.Data.Filtering.CriteriaOperator>();
        private View subscribedView;
        private IObjectSpace subscribedObjectSpace;

        public event EventHandler<CollectAppearanceRulesEventArgs> CollectAppearanceRules;

        /// <summary>Raised after the rules were (re)applied; the Win layer repaints the view's items and grid rows.</summary>
        public event EventHandler AppearanceApplied;

        /// <summary>The rules that apply to the view's class: from the model and from CollectAppearanceRules handlers.</summary>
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

        /// <summary>Collects the rules again and applies them.</summary>
        public virtual void Refresh()
        {
            rulesCache = CollectRules();
            ApplyAppearance();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            rulesCache = null;
            subscribedView = View;
            if (subscribedView != null)
            {
                subscribedView.CurrentObjectChanged += View_Changed;
                subscribedView.SelectionChanged += View_Changed;
            }
            subscribedObjectSpace = ObjectSpace;
            if (subscribedObjectSpace != null)
            {
                subscribedObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
                subscribedObjectSpace.Committed += View_Changed;
                subscribedObjectSpace.Reloaded += View_Changed;
                subscribedObjectSpace.RolledBack += View_Changed;
            }
            ApplyAppearance();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            var gridView = ((View as ListView)?.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor)?.GridView;
            if (gridView != null && gridView != styledGrid)
            {
                if (styledGrid != null) styledGrid.RowCellStyle -= Grid_RowCellStyle;
                styledGrid = gridView;
                styledGrid.RowCellStyle += Grid_RowCellStyle;
            }
            ApplyAppearance();
        }

        private DevExpress.XtraGrid.Views.Base.ColumnView styledGrid;

        /// <summary>A list grid's cell takes the colours and font style the rules give its row's object and column.</summary>
        private void Grid_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Base.RowCellStyleEventArgs e)
        {
            if (!IsActivated) return;
            AppearanceState state = GetAppearance(styledGrid.GetRow(e.RowHandle), e.Column.FieldName, "ViewItem");
            if (state.BackColor.HasValue) e.Appearance.BackColor = state.BackColor.Value;
            if (state.FontColor.HasValue) e.Appearance.ForeColor = state.FontColor.Value;
            if (state.FontStyle.HasValue) e.Appearance.Font = new Font(e.Appearance.Font, state.FontStyle.Value);
        }

        protected override void OnDeactivated()
        {
            if (subscribedView != null)
            {
                subscribedView.CurrentObjectChanged -= View_Changed;
                subscribedView.SelectionChanged -= View_Changed;
                subscribedView = null;
            }
            if (subscribedObjectSpace != null)
            {
                subscribedObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
                subscribedObjectSpace.Committed -= View_Changed;
                subscribedObjectSpace.Reloaded -= View_Changed;
                subscribedObjectSpace.RolledBack -= View_Changed;
                subscribedObjectSpace = null;
            }
            if (styledGrid != null)
            {
                styledGrid.RowCellStyle -= Grid_RowCellStyle;
                styledGrid = null;
            }
            base.OnDeactivated();
        }

        private void View_Changed(object sender, EventArgs e)
        {
            ApplyAppearance();
        }

        private void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            ApplyAppearance();
        }

        protected virtual List<IAppearanceRuleProperties> CollectRules()
        {
            List<IAppearanceRuleProperties> result = new List<IAppearanceRuleProperties>();
            Type objectType = ViewObjectType;
            if (objectType != null && Application != null && Application.Model != null && Application.Model.BOModel != null)
            {
                for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
                {
                    IModelConditionalAppearance modelClass = Application.Model.BOModel.GetClass(type) as IModelConditionalAppearance;
                    if (modelClass != null && modelClass.AppearanceRules != null)
                    {
                        result.AddRange(modelClass.AppearanceRules.Cast<IAppearanceRuleProperties>());
                    }
                }
            }
            CollectAppearanceRulesEventArgs args = new CollectAppearanceRulesEventArgs();
            EventHandler<CollectAppearanceRulesEventArgs> handler = CollectAppearanceRules;
            if (handler != null)
            {
                handler(this, args);
            }
            result.AddRange(args.AppearanceRules.Where(x => x != null));
            return result;
        }

        private Type ViewObjectType
        {
            get { return View != null && View.ObjectTypeInfo != null ? View.ObjectTypeInfo.Type : null; }
        }

        /// <summary>
        /// What the rules say for one item of the given object. itemType is "ViewItem" (properties
        /// and columns; also "LayoutItem") or "Action". Rules are applied from the lowest priority
        /// up, so a higher priority wins where two rules set the same thing.
        /// </summary>
        public AppearanceState GetAppearance(object targetObject, string itemId, string itemType)
        {
            AppearanceState state = new AppearanceState();
            foreach (IAppearanceRuleProperties rule in Rules.OrderBy(x => x.Priority))
            {
                if (!IsItemType(rule, itemType) || !TargetsItem(rule, itemId, itemType) || !FitsContext(rule) || !FitsType(rule, targetObject) || !Holds(rule, targetObject))
                {
                    continue;
                }
                if (rule.BackColor.HasValue) state.BackColor = rule.BackColor;
                if (rule.FontColor.HasValue) state.FontColor = rule.FontColor;
                if (rule.FontStyle.HasValue) state.FontStyle = rule.FontStyle;
                if (rule.Visibility.HasValue) state.Visibility = rule.Visibility;
                if (rule.Enabled.HasValue) state.Enabled = rule.Enabled;
            }
            return state;
        }

        public AppearanceState GetAppearance(object targetObject, string itemId)
        {
            return GetAppearance(targetObject, itemId, "ViewItem");
        }

        /// <summary>Applies what the rules say to the detail view's editors and to the frame's actions, then raises AppearanceApplied.</summary>
        public virtual void ApplyAppearance()
        {
            if (View == null || !IsActivated)
            {
                return;
            }
            object current = View.CurrentObject;
            // In a detail view this stub sets only AllowEdit on property editors; a rule's
            // Visibility, colours and font style are not applied to those editors here, whereas
            // XAF's own module also hides and styles detail view items.
            CompositeView composite = View as DetailView;
            if (composite != null)
            {
                foreach (PropertyEditor editor in composite.Items.OfType<PropertyEditor>())
                {
                    AppearanceState state = GetAppearance(current, editor.Id, "ViewItem");
                    editor.AllowEdit[AppearanceKey] = state.Enabled != false;
                }
            }
            if (Frame != null)
            {
                foreach (Controller controller in Frame.Controllers)
                {
                    foreach (ActionBase action in controller.Actions)
                    {
                        if (string.IsNullOrEmpty(action.Id))
                        {
                            continue;
                        }
                        AppearanceState state = GetAppearance(current, action.Id, "Action");
                        action.Enabled[AppearanceKey] = state.Enabled != false;
                        action.Active[AppearanceKey] = !state.Visibility.HasValue || state.Visibility.Value == ViewItemVisibility.Show;
                    }
                }
            }
            styledGrid?.GridControl?.Invalidate(true);
            EventHandler handler = AppearanceApplied;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static bool IsItemType(IAppearanceRuleProperties rule, string itemType)
        {
            string ruleType = string.IsNullOrEmpty(rule.AppearanceItemType) ? "ViewItem" : rule.AppearanceItemType;
            bool ruleIsAction = string.Equals(ruleType, "Action", StringComparison.OrdinalIgnoreCase);
            bool askedAction = string.Equals(itemType, "Action", StringComparison.OrdinalIgnoreCase);
            return ruleIsAction == askedAction;
        }

        /// <summary>TargetItems: "*" for all, else ids separated by ';' or ','; "-Id" leaves an item out.</summary>
        private static bool TargetsItem(IAppearanceRuleProperties rule, string itemId, string itemType)
        {
            string[] targets = (rule.TargetItems ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
            if (targets.Any(x => x.StartsWith("-") && string.Equals(x.Substring(1), itemId, StringComparison.Ordinal)))
            {
                return false;
            }
            return targets.Any(x => x == "*" || string.Equals(x, itemId, StringComparison.Ordinal));
        }

        /// <summary>Context: empty or Any, DetailView, ListView, LookupListView, or view ids (';'-separated).</summary>
        private bool FitsContext(IAppearanceRuleProperties rule)
        {
            string[] contexts = (rule.Context ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
            if (contexts.Length == 0)
            {
                return true;
            }
            foreach (string context in contexts)
            {
                if (string.Equals(context, "Any", StringComparison.OrdinalIgnoreCase)) return true;
                if (string.Equals(context, "DetailView", StringComparison.OrdinalIgnoreCase) && View is DetailView) return true;
                if (string.Equals(context, "ListView", StringComparison.OrdinalIgnoreCase) && View is ListView) return true;
                if (string.Equals(context, "LookupListView", StringComparison.OrdinalIgnoreCase) && View is ListView && (View.Id ?? string.Empty).EndsWith("LookupListView")) return true;
                if (string.Equals(context, View.Id, StringComparison.Ordinal)) return true;
            }
            return false;
        }

        private bool FitsType(IAppearanceRuleProperties rule, object targetObject)
        {
            Type declaringType = rule.DeclaringType;
            if (declaringType == null)
            {
                return true;
            }
            if (targetObject != null)
            {
                return declaringType.IsInstanceOfType(targetObject);
            }
            Type viewType = ViewObjectType;
            return viewType == null || declaringType.IsAssignableFrom(viewType);
        }

        /// <summary>The rule's Criteria must hold for the object (no object: only rules without criteria) and its Method, if any, must return true.</summary>
        private bool Holds(IAppearanceRuleProperties rule, object targetObject)
        {
            if (!string.IsNullOrWhiteSpace(rule.Criteria))
            {
                if (targetObject == null)
                {
                    return false;
                }
                DevExpress.Data.Filtering.CriteriaOperator criteria = Parse(rule.Criteria);
                if (ReferenceEquals(criteria, null))
                {
                    return false;
                }
                try
                {
                    if (!new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(criteria).Fit(targetObject))
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            if (!string.IsNullOrWhiteSpace(rule.Method))
            {
                Type type = targetObject != null ? targetObject.GetType() : rule.DeclaringType ?? ViewObjectType;
                MethodInfo method = type == null ? null : type.GetMethod(rule.Method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method == null || method.ReturnType != typeof(bool) || (!method.IsStatic && targetObject == null))
                {
                    return false;
                }
                try
                {
                    return (bool)method.Invoke(method.IsStatic ? null : targetObject, null);
                }
                catch (TargetInvocationException)
                {
                    return false;
                }
            }
            return true;
        }

        private DevExpress.Data.Filtering.CriteriaOperator Parse(string text)
        {
            DevExpress.Data.Filtering.CriteriaOperator criteria;
            if (!parsedCriteria.TryGetValue(text, out criteria))
            {
                try
                {
                    criteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(text);
                }
                catch (Exception)
                {
                    criteria = null;
                }
                parsedCriteria[text] = criteria;
            }
            return criteria;
        }
    }

    public sealed class ConditionalAppearanceModule : DevExpress.ExpressApp.ModuleBase
    {
        public ConditionalAppearanceModule()
        {
        }

        /// <summary>Class nodes of the model get their AppearanceRules list.</summary>
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelClass, IModelConditionalAppearance>();
        }
    }
}

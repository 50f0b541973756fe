// Stand-in for DevExpress.Utils.VisualEffects / .Filtering / .Behaviors, DevExpress.XtraTab and DevExpress.XtraSpellChecker: only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils.VisualEffects
{
    public enum GuideFlyoutLocation { Default, Top, TopRight, Right, BottomRight, Bottom, Left, DetailLeft, DetailRight }

    public class GuideProperties
    {
        public GuideFlyoutLocation FlyoutLocation { get; set; }
    }

    /// <summary>An element drawn over the owner form.</summary>
    public class AdornerElement
    {
        internal AdornerUIManager Manager { get; set; }
    }

    /// <summary>A hint pointing at a target element; the flyout control is shown beside it.</summary>
    public class Guide : AdornerElement
    {
        private object targetElement;

        public GuideProperties Properties { get; } = new GuideProperties();

        /// <summary>The control (or other element) the guide points at.</summary>
        public object TargetElement
        {
            get { return targetElement; }
            set
            {
                targetElement = value;
                Manager?.UpdateFlyout();
            }
        }
    }

    public class AdornerElementCollection : Collection<AdornerElement>
    {
        private readonly AdornerUIManager manager;

        public AdornerElementCollection(AdornerUIManager manager)
        {
            this.manager = manager;
        }

        protected override void InsertItem(int index, AdornerElement item)
        {
            item.Manager = manager;
            base.InsertItem(index, item);
        }
    }

    public class QueryGuideFlyoutControlEventArgs : EventArgs
    {
        public QueryGuideFlyoutControlEventArgs(Guide guide)
        {
            Guide = guide;
        }

        public Guide Guide { get; private set; }
        public Control Control { get; set; }
    }

    public delegate void QueryGuideFlyoutControlEventHandler(object sender, QueryGuideFlyoutControlEventArgs e);

    /// <summary>
    /// Shows guides: while ShowGuides is True the flyout control of the first guide is shown in a
    /// small window beside the guide's target control.
    /// </summary>
    public class AdornerUIManager : Component
    {
        private DefaultBoolean showGuides = DefaultBoolean.False;
        private Form flyoutForm;

        public AdornerUIManager()
        {
            Elements = new AdornerElementCollection(this);
        }

        public ContainerControl Owner { get; set; }
        public bool AllowTabNavigation { get; set; }
        public AdornerElementCollection Elements { get; private set; }

        public DefaultBoolean ShowGuides
        {
            get { return showGuides; }
            set
            {
                showGuides = value;
                UpdateFlyout();
            }
        }

        public event QueryGuideFlyoutControlEventHandler QueryGuideFlyoutControl;

        internal void UpdateFlyout()
        {
            Guide guide = Elements.OfType<Guide>().FirstOrDefault();
            if (showGuides != DefaultBoolean.True || guide == null)
            {
                HideFlyout();
                return;
            }
            if (flyoutForm == null || flyoutForm.IsDisposed)
            {
                var args = new QueryGuideFlyoutControlEventArgs(guide);
                QueryGuideFlyoutControl?.Invoke(this, args);
                if (args.Control == null) { return; }
                flyoutForm = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, ControlBox = false };
                flyoutForm.ClientSize = args.Control.Size;
                args.Control.Dock = DockStyle.Fill;
                flyoutForm.Controls.Add(args.Control);
                Form ownerForm = Owner?.FindForm() ?? Owner as Form;
                if (ownerForm != null) { flyoutForm.Owner = ownerForm.MdiParent ?? ownerForm; }
            }
            WatchTarget(guide.TargetElement as Control);
            flyoutForm.Location = CalcLocation(guide, flyoutForm.Size);
            if (!flyoutForm.Visible) { flyoutForm.Show(); }
        }

        private readonly List<Control> watched = new List<Control>();

        /// <summary>The flyout follows its target: it is placed again when the target or a control holding it moves, resizes or shows.</summary>
        private void WatchTarget(Control target)
        {
            var chain = new List<Control>();
            for (Control c = target; c != null; c = c.Parent) { chain.Add(c); }
            if (chain.SequenceEqual(watched)) { return; }
            foreach (Control c in watched)
            {
                c.LocationChanged -= Target_Moved;
                c.SizeChanged -= Target_Moved;
                c.VisibleChanged -= Target_Moved;
                c.ParentChanged -= Target_Moved;
            }
            watched.Clear();
            watched.AddRange(chain);
            foreach (Control c in watched)
            {
                c.LocationChanged += Target_Moved;
                c.SizeChanged += Target_Moved;
                c.VisibleChanged += Target_Moved;
                c.ParentChanged += Target_Moved;
            }
        }

        private void Target_Moved(object sender, EventArgs e)
        {
            if (flyoutForm != null && !flyoutForm.IsDisposed && flyoutForm.Visible) { UpdateFlyout(); }
        }

        private Point CalcTargetLocation(Guide guide, Size size)
        {
            Rectangle target = Rectangle.Empty;
            if (guide.TargetElement is Control control && control.IsHandleCreated)
            {
                target = control.RectangleToScreen(control.ClientRectangle);
            }
            else if (Owner != null && Owner.IsHandleCreated)
            {
                target = Owner.RectangleToScreen(Owner.ClientRectangle);
            }
            switch (guide.Properties.FlyoutLocation)
            {
                case GuideFlyoutLocation.Top: return new Point(target.Left, target.Top - size.Height);
                case GuideFlyoutLocation.TopRight: return new Point(target.Right, target.Top - size.Height);
                case GuideFlyoutLocation.Right:
                case GuideFlyoutLocation.DetailRight: return new Point(target.Right, target.Top);
                case GuideFlyoutLocation.BottomRight: return new Point(target.Right, target.Bottom);
                case GuideFlyoutLocation.Left:
                case GuideFlyoutLocation.DetailLeft: return new Point(target.Left - size.Width, target.Top);
                default: return new Point(target.Left, target.Bottom);
            }
        }

        /// <summary>Where the flyout goes beside its target, kept inside the owner form (else the screen's working area).</summary>
        private Point CalcLocation(Guide guide, Size size)
        {
            Point location = CalcTargetLocation(guide, size);
            Form ownerForm = Owner?.FindForm() ?? Owner as Form;
            Rectangle area = ownerForm != null && ownerForm.IsHandleCreated ? ownerForm.Bounds : Screen.FromPoint(location).WorkingArea;
            int x = Math.Max(area.Left, Math.Min(location.X, area.Right - size.Width));
            int y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - size.Height));
            return new Point(x, y);
        }

        private void HideFlyout()
        {
            if (flyoutForm != null && !flyoutForm.IsDisposed) { flyoutForm.Hide(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && flyoutForm != null)
            {
                flyoutForm.Controls.Clear();
                flyoutForm.Dispose();
                flyoutForm = null;
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Filtering
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterLookupAttribute : Attribute
    {
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FilterRangeAttribute : Attribute
    {
        public FilterRangeAttribute(object minimum, object maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public object Minimum { get; private set; }
        public object Maximum { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FilterBooleanChoiceAttribute : Attribute
    {
        public FilterBooleanChoiceAttribute(bool defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public bool DefaultValue { get; private set; }
    }

    public class LookupDataResult
    {
        public object DataSource { get; set; }
    }

    public class QueryLookupDataEventArgs : EventArgs
    {
        public QueryLookupDataEventArgs(string propertyPath)
        {
            PropertyPath = propertyPath;
            Result = new LookupDataResult();
        }

        public string PropertyPath { get; private set; }
        public LookupDataResult Result { get; private set; }
    }

    public delegate void QueryLookupDataEventHandler(object sender, QueryLookupDataEventArgs e);

    public class QueryFilterCriteriaEventArgs : EventArgs
    {
        public QueryFilterCriteriaEventArgs(string path, DevExpress.Data.Filtering.CriteriaOperator filterCriteria)
        {
            Path = path;
            FilterCriteria = filterCriteria;
        }

        public string Path { get; private set; }
        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria { get; set; }
    }

    public delegate void QueryFilterCriteriaEventHandler(object sender, QueryFilterCriteriaEventArgs e);

    /// <summary>
    /// Filtering panel built from the properties of ModelType. RetrieveFields lists the fields in
    /// the accordion given as Control, each with its values: the lookup values from QueryLookupData,
    /// else the enum's values, true/false, or the whole numbers of a [FilterRange] (meaning "at
    /// least"). Ticking values filters: per field one condition on the property of the same name
    /// (Equal for one value, In for several, >= for a range), passed through QueryFilterCriteria,
    /// which may replace it; the fields' conditions joined with And become the ActiveFilterCriteria
    /// of the target given to SetFilterCriteriaBinding (a grid view).
    /// </summary>
    public class FilteringUIContext : Component
    {
        private readonly Dictionary<string, List<object>> checkedValues = new Dictionary<string, List<object>>();
        private bool restoringChecks;

        public Type ModelType { get; set; }
        public Control Control { get; set; }
        public object FilterCriteriaBindingTarget { get; private set; }

        public event QueryLookupDataEventHandler QueryLookupData;
        public event QueryFilterCriteriaEventHandler QueryFilterCriteria;

        public void SetFilterCriteriaBinding(object target)
        {
            FilterCriteriaBindingTarget = target;
        }

        public void RetrieveFields()
        {
            if (ModelType == null || !(Control is DevExpress.XtraBars.Navigation.AccordionControl accordion)) { return; }
            accordion.CheckBoxes = true;
            accordion.AfterCheck -= Accordion_AfterCheck;
            accordion.AfterCheck += Accordion_AfterCheck;
            accordion.Elements.Clear();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(ModelType))
            {
                // Fields are captioned by their [Display(Name = ...)], values of enums by their display names.
                string caption = (property.Attributes[typeof(System.ComponentModel.DataAnnotations.DisplayAttribute)] as System.ComponentModel.DataAnnotations.DisplayAttribute)?.GetName() ?? property.DisplayName;
                var group = new DevExpress.XtraBars.Navigation.AccordionControlElement(DevExpress.XtraBars.Navigation.ElementStyle.Group) { Text = caption, Name = property.Name };
                foreach (object value in FieldValues(property))
                {
                    string text = property.Attributes[typeof(FilterRangeAttribute)] != null ? ">= " + value
                        : value is Enum ? DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(value) : Convert.ToString(value);
                    group.Elements.Add(new DevExpress.XtraBars.Navigation.AccordionControlElement(DevExpress.XtraBars.Navigation.ElementStyle.Item) { Text = text, Name = property.Name, Tag = value });
                }
                accordion.Elements.Add(group);
            }
            RestoreChecks(accordion.Nodes);
        }

        public void UpdateMemberBindings()
        {
            ApplyFilter();
        }

        private IEnumerable<object> FieldValues(PropertyDescriptor property)
        {
            var args = new QueryLookupDataEventArgs(property.Name);
            QueryLookupData?.Invoke(this, args);
            if (args.Result.DataSource is System.Collections.IEnumerable values)
            {
                return values.Cast<object>();
            }
            FilterRangeAttribute range = property.Attributes[typeof(FilterRangeAttribute)] as FilterRangeAttribute;
            if (range != null)
            {
                int min = Convert.ToInt32(range.Minimum), max = Convert.ToInt32(range.Maximum);
                return Enumerable.Range(min, max - min + 1).Select(x => Convert.ChangeType(x, property.PropertyType)).ToList();
            }
            if (property.PropertyType.IsEnum)
            {
                return Enum.GetValues(property.PropertyType).Cast<object>();
            }
            if (property.PropertyType == typeof(bool))
            {
                return new object[] { true, false };
            }
            return new object[0];
        }

        private void Accordion_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (restoringChecks || !(e.Node?.Tag is DevExpress.XtraBars.Navigation.AccordionControlElement element) || element.Style != DevExpress.XtraBars.Navigation.ElementStyle.Item) { return; }
            List<object> values;
            if (!checkedValues.TryGetValue(element.Name, out values))
            {
                values = checkedValues[element.Name] = new List<object>();
            }
            values.Remove(element.Tag);
            if (e.Node.Checked) { values.Add(element.Tag); }
            ApplyFilter();
        }

        private void RestoreChecks(TreeNodeCollection nodes)
        {
            restoringChecks = true;
            try
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Tag is DevExpress.XtraBars.Navigation.AccordionControlElement element && element.Style == DevExpress.XtraBars.Navigation.ElementStyle.Item)
                    {
                        List<object> values;
                        node.Checked = checkedValues.TryGetValue(element.Name, out values) && values.Contains(element.Tag);
                    }
                    RestoreChecks(node.Nodes);
                }
            }
            finally
            {
                restoringChecks = false;
            }
        }

        /// <summary>The panel's criteria: one condition per field with ticked values, joined with And (null when nothing is ticked).</summary>
        private DevExpress.Data.Filtering.CriteriaOperator GetFilterCriteria()
        {
            var conditions = new List<DevExpress.Data.Filtering.CriteriaOperator>();
            foreach (KeyValuePair<string, List<object>> field in checkedValues.Where(x => x.Value.Count > 0))
            {
                PropertyDescriptor property = ModelType != null ? TypeDescriptor.GetProperties(ModelType)[field.Key] : null;
                DevExpress.Data.Filtering.CriteriaOperator condition;
                if (property != null && property.Attributes[typeof(FilterRangeAttribute)] != null)
                {
                    condition = new DevExpress.Data.Filtering.BinaryOperator(field.Key, field.Value.Min(), DevExpress.Data.Filtering.BinaryOperatorType.GreaterOrEqual);
                }
                else if (field.Value.Count == 1)
                {
                    condition = new DevExpress.Data.Filtering.BinaryOperator(field.Key, field.Value[0]);
                }
                else
                {
                    condition = new DevExpress.Data.Filtering.InOperator(field.Key, field.Value.ToArray());
                }
                var args = new QueryFilterCriteriaEventArgs(field.Key, condition);
                QueryFilterCriteria?.Invoke(this, args);
                if (!ReferenceEquals(args.FilterCriteria, null)) { conditions.Add(args.FilterCriteria); }
            }
            return conditions.Count == 0 ? null : conditions.Count == 1 ? conditions[0] : new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, conditions);
        }

        private void ApplyFilter()
        {
            System.Reflection.PropertyInfo target = FilterCriteriaBindingTarget?.GetType().GetProperty("ActiveFilterCriteria");
            if (target != null) { target.SetValue(FilterCriteriaBindingTarget, GetFilterCriteria()); }
        }
    }
}

namespace DevExpress.Utils.Behaviors
{
    /// <summary>A behaviour attached to a control or column.</summary>
    public abstract class Behavior
    {
        public object Target { get; internal set; }
    }

    public class BehaviorManager : Component
    {
        private readonly List<Behavior> behaviors = new List<Behavior>();

        /// <summary>
        /// Attach only creates the behavior, sets its Target, runs the settings callback and keeps
        /// it in a private list, so nothing ever acts on the target control; in DevExpress,
        /// attaching a behavior makes it take effect on that target.
        /// </summary>
        public void Attach<TBehavior>(object target, Action<TBehavior> settings) where TBehavior : Behavior, new()
        {
            var behavior = new TBehavior { Target = target };
            settings?.Invoke(behavior);
            behaviors.Add(behavior);
        }
    }
}

namespace DevExpress.Utils.Behaviors.Common
{
    public enum GlyphColorMode { Default, Normal, Light, Dark }

    public enum GlyphBackgroundType { Default, Ellipse, Rectangle }

    public enum GlyphTextSymbolCount { Default, OneSymbol, TwoSymbols }

    public class StubGlyphOptions
    {
        public GlyphColorMode ColorMode { get; set; }
        public GlyphBackgroundType Type { get; set; }
        public GlyphTextSymbolCount LetterCount { get; set; }
        public DefaultBoolean AllowStubGlyphs { get; set; }
    }

    public class StubGlyphBehaviorProperties
    {
        public StubGlyphOptions GlyphOptions { get; } = new StubGlyphOptions();
        public Size GlyphSize { get; set; }
    }

    /// <summary>Draws a letter glyph for a column's text; the plain grid keeps only the settings.</summary>
    public class StubGlyphBehavior : Behavior
    {
        public StubGlyphBehaviorProperties Properties { get; } = new StubGlyphBehaviorProperties();
    }
}

namespace DevExpress.XtraTab
{
    /// <summary>
    /// XtraTabControl here is a plain WinForms TabControl with nothing added, so it has only
    /// TabControl's members and drawing; the DevExpress XtraTabControl is its own skinned control
    /// and does not derive from TabControl.
    /// </summary>
    public class XtraTabControl : TabControl
    {
    }

    /// <summary>
    /// XtraTabPage here is a plain WinForms TabPage, so pages behave and render as standard tab
    /// pages; the DevExpress XtraTabPage does not derive from TabPage.
    /// </summary>
    public class XtraTabPage : TabPage
    {
    }
}

namespace DevExpress.XtraSpellChecker.Parser
{
    /// <summary>Spell checker word parser; only imported by NorneVio files.</summary>
    public class WordParser
    {
    }
}

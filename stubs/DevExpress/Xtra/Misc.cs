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
                if (ownerForm != null) { flyoutForm.Owner = ownerForm; }
            }
            flyoutForm.Location = CalcLocation(guide, flyoutForm.Size);
            if (!flyoutForm.Visible) { flyoutForm.Show(); }
        }

        private Point CalcLocation(Guide guide, Size size)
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
    /// the accordion given as Control, each with its lookup values from QueryLookupData.
    /// </summary>
    public class FilteringUIContext : Component
    {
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
            accordion.Elements.Clear();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(ModelType))
            {
                var group = new DevExpress.XtraBars.Navigation.AccordionControlElement(DevExpress.XtraBars.Navigation.ElementStyle.Group) { Text = property.DisplayName, Name = property.Name };
                var args = new QueryLookupDataEventArgs(property.Name);
                QueryLookupData?.Invoke(this, args);
                if (args.Result.DataSource is System.Collections.IEnumerable values)
                {
                    foreach (object value in values)
                    {
                        group.Elements.Add(new DevExpress.XtraBars.Navigation.AccordionControlElement(DevExpress.XtraBars.Navigation.ElementStyle.Item) { Text = Convert.ToString(value), Tag = value });
                    }
                }
                accordion.Elements.Add(group);
            }
        }

        public void UpdateMemberBindings()
        {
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
    public class XtraTabControl : TabControl
    {
    }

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

// Stand-in for DevExpress.ExpressApp.Validation and the rule-set side of DevExpress.Persistent.Validation: only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;

namespace DevExpress.Persistent.Validation
{
    public enum ValidationState
    {
        Skipped,
        Valid,
        Invalid
    }

    public class RuleSetValidationResultItem
    {
        public RuleSetValidationResultItem(object target, string ruleId, ValidationState state, string errorMessage)
        {
            Target = target;
            RuleId = ruleId;
            State = state;
            ErrorMessage = errorMessage;
        }

        public object Target { get; private set; }
        public string RuleId { get; private set; }
        public ValidationState State { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    public class RuleSetValidationResult
    {
        private readonly List<RuleSetValidationResultItem> results = new List<RuleSetValidationResultItem>();

        public IList<RuleSetValidationResultItem> Results
        {
            get { return results; }
        }

        /// <summary>Invalid when any checked rule is broken, otherwise Valid (also when no rule applied).</summary>
        public ValidationState State
        {
            get { return results.Any(x => x.State == ValidationState.Invalid) ? ValidationState.Invalid : ValidationState.Valid; }
        }

        /// <summary>The messages of the broken rules, one per line.</summary>
        public string GetFormattedErrorMessage()
        {
            return string.Join(Environment.NewLine, results.Where(x => x.State == ValidationState.Invalid).Select(x => x.ErrorMessage).Distinct());
        }
    }

    /// <summary>A rule added in code: a predicate over the target, checked in one context (Save, Delete or a custom name).</summary>
    public class RuleSetRule
    {
        public RuleSetRule(string id, string context, Type targetType, Func<object, bool> isValid, string message)
        {
            Id = id;
            Context = context;
            TargetType = targetType;
            IsValid = isValid;
            Message = message;
        }

        public string Id { get; private set; }
        public string Context { get; private set; }
        public Type TargetType { get; private set; }
        public Func<object, bool> IsValid { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// Checks targets against the rule attributes of their classes (contexts Save and Delete,
    /// through RuleAttributeValidator) and against the rules added in code (any context name).
    /// </summary>
    public class RuleSet
    {
        private readonly List<RuleSetRule> rules = new List<RuleSetRule>();

        /// <summary>The rules added in code.</summary>
        public IList<RuleSetRule> Rules
        {
            get { return rules; }
        }

        public virtual RuleSetValidationResult ValidateTarget(IObjectSpace objectSpace, object target, DefaultContexts contexts)
        {
            return ValidateTarget(objectSpace, target, ContextNames(contexts));
        }

        /// <summary>Contexts are names separated by ';' or ',' ("Save", "Delete", or the program's own).</summary>
        public virtual RuleSetValidationResult ValidateTarget(IObjectSpace objectSpace, object target, string contexts)
        {
            RuleSetValidationResult result = new RuleSetValidationResult();
            AddResults(result, target, SplitContexts(contexts));
            return result;
        }

        public virtual RuleSetValidationResult ValidateAllTargets(IObjectSpace objectSpace, IEnumerable targets, string contexts)
        {
            RuleSetValidationResult result = new RuleSetValidationResult();
            string[] names = SplitContexts(contexts);
            if (targets != null)
            {
                foreach (object target in targets)
                {
                    AddResults(result, target, names);
                }
            }
            return result;
        }

        public virtual RuleSetValidationResult ValidateAllTargets(IObjectSpace objectSpace, IEnumerable targets, DefaultContexts contexts)
        {
            return ValidateAllTargets(objectSpace, targets, ContextNames(contexts));
        }

        /// <summary>Validates and throws a ValidationException carrying the broken rules' messages when any is broken.</summary>
        public virtual void Validate(IObjectSpace objectSpace, object target, string contexts)
        {
            ThrowIfInvalid(ValidateTarget(objectSpace, target, contexts));
        }

        public virtual void Validate(IObjectSpace objectSpace, object target, DefaultContexts contexts)
        {
            ThrowIfInvalid(ValidateTarget(objectSpace, target, contexts));
        }

        public virtual void ValidateAll(IObjectSpace objectSpace, IEnumerable targets, string contexts)
        {
            ThrowIfInvalid(ValidateAllTargets(objectSpace, targets, contexts));
        }

        public static void ThrowIfInvalid(RuleSetValidationResult result)
        {
            if (result != null && result.State == ValidationState.Invalid)
            {
                throw new ValidationException(result.GetFormattedErrorMessage(), result);
            }
        }

        private void AddResults(RuleSetValidationResult result, object target, string[] contextNames)
        {
            if (target == null)
            {
                return;
            }
            foreach (string name in contextNames)
            {
                DefaultContexts defaultContext;
                if (Enum.TryParse(name, true, out defaultContext) && Enum.IsDefined(typeof(DefaultContexts), defaultContext))
                {
                    foreach (RuleAttributeViolation violation in RuleAttributeValidator.Check(target, defaultContext))
                    {
                        result.Results.Add(new RuleSetValidationResultItem(target, violation.RuleId ?? violation.MemberName, ValidationState.Invalid, violation.Message));
                    }
                }
                foreach (RuleSetRule rule in rules)
                {
                    if (!string.Equals(rule.Context, name, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    if (rule.TargetType != null && !rule.TargetType.IsInstanceOfType(target))
                    {
                        continue;
                    }
                    bool valid = rule.IsValid == null || rule.IsValid(target);
                    result.Results.Add(new RuleSetValidationResultItem(target, rule.Id, valid ? ValidationState.Valid : ValidationState.Invalid, valid ? string.Empty : rule.Message));
                }
            }
        }

        private static string ContextNames(DefaultContexts contexts)
        {
            List<string> names = new List<string>();
            foreach (DefaultContexts value in Enum.GetValues(typeof(DefaultContexts)))
            {
                if ((contexts & value) != 0)
                {
                    names.Add(value.ToString());
                }
            }
            return string.Join(";", names);
        }

        private static string[] SplitContexts(string contexts)
        {
            return (contexts ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).Distinct().ToArray();
        }
    }

    public static class Validator
    {
        private static RuleSet ruleSet = new RuleSet();

        public static RuleSet RuleSet
        {
            get { return ruleSet; }
            set { ruleSet = value ?? new RuleSet(); }
        }
    }
}

namespace DevExpress.ExpressApp.Validation
{
    using DevExpress.Persistent.Validation;

    public sealed class ValidationModule : DevExpress.ExpressApp.ModuleBase
    {
        /// <summary>
        /// Empty in this stub, unlike the real ValidationModule, which brings its validation
        /// controllers and model extensions into the application.
        /// </summary>
        public ValidationModule()
        {
        }
    }

    public class NeedToValidateObjectEventArgs : EventArgs
    {
        public NeedToValidateObjectEventArgs(object currentObject)
        {
            CurrentObject = currentObject;
            NeedToValidate = true;
        }

        public object CurrentObject { get; private set; }
        public bool NeedToValidate { get; set; }
    }

    /// <summary>
    /// Checks the view's object space before it saves: every object to save against the Save
    /// rules (at commit) and every object being deleted against the Delete rules (when Delete is
    /// called, while its references still stand). A broken rule stops the commit or the deletion
    /// with a ValidationException carrying the rules' messages. NeedToValidateObject lets the
    /// program leave objects out. A nested list sharing its parent view's object space leaves the
    /// checks to the parent's controller.
    /// </summary>
    public class PersistenceValidationController : DevExpress.ExpressApp.ViewController
    {
        private IObjectSpace subscribed;

        public event EventHandler<NeedToValidateObjectEventArgs> NeedToValidateObject;

        /// <summary>Raises NeedToValidateObject and returns whether the handlers still want the object validated.</summary>
        public virtual bool OnNeedToValidateObject(object currentObject)
        {
            NeedToValidateObjectEventArgs args = new NeedToValidateObjectEventArgs(currentObject);
            EventHandler<NeedToValidateObjectEventArgs> handler = NeedToValidateObject;
            if (handler != null)
            {
                handler(this, args);
            }
            return args.NeedToValidate;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace == null || SharesParentObjectSpace())
            {
                return;
            }
            subscribed = ObjectSpace;
            subscribed.Committing += ObjectSpace_Committing;
            subscribed.ObjectDeleting += ObjectSpace_ObjectDeleting;
        }

        protected override void OnDeactivated()
        {
            if (subscribed != null)
            {
                subscribed.Committing -= ObjectSpace_Committing;
                subscribed.ObjectDeleting -= ObjectSpace_ObjectDeleting;
                subscribed = null;
            }
            base.OnDeactivated();
        }

        private bool SharesParentObjectSpace()
        {
            NestedFrame nested = Frame as NestedFrame;
            return nested != null && nested.ViewItem != null && nested.ViewItem.View != null && ReferenceEquals(nested.ViewItem.View.ObjectSpace, ObjectSpace);
        }

        /// <summary>Validates the objects that the commit will save, in the Save context.</summary>
        public virtual void ValidateObjectsToSave(IObjectSpace objectSpace)
        {
            List<object> targets = new List<object>();
            foreach (object obj in objectSpace.ModifiedObjects)
            {
                if (obj == null || objectSpace.IsObjectToDelete(obj) || objectSpace.IsDeletedObject(obj) || targets.Contains(obj))
                {
                    continue;
                }
                DevExpress.Xpo.XPBaseObject persistent = obj as DevExpress.Xpo.XPBaseObject;
                if (persistent != null && (persistent.IsDeleted || persistent.IsInvalidated))
                {
                    continue;
                }
                if (OnNeedToValidateObject(obj))
                {
                    targets.Add(obj);
                }
            }
            Validator.RuleSet.ValidateAll(objectSpace, targets, DefaultContexts.Save.ToString());
        }

        /// <summary>Validates objects about to be deleted, in the Delete context.</summary>
        public virtual void ValidateObjectsToDelete(IObjectSpace objectSpace, IEnumerable objects)
        {
            List<object> targets = new List<object>();
            foreach (object obj in objects)
            {
                if (obj != null && !targets.Contains(obj) && OnNeedToValidateObject(obj))
                {
                    targets.Add(obj);
                }
            }
            Validator.RuleSet.ValidateAll(objectSpace, targets, DefaultContexts.Delete.ToString());
        }

        private void ObjectSpace_Committing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                ValidateObjectsToSave((IObjectSpace)sender);
            }
        }

        private void ObjectSpace_ObjectDeleting(object sender, ObjectsManipulatingEventArgs e)
        {
            ValidateObjectsToDelete((IObjectSpace)sender, e.Objects);
        }
    }
}

namespace DevExpress.ExpressApp.Validation.Win
{
    public sealed class ValidationWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public ValidationWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.ValidationModule));
        }
    }
}

namespace DevExpress.ExpressApp.Validation.AllContextsView
{
    using DevExpress.Persistent.Validation;

    /// <summary>Offers the Validate action: checks the current object against its Save rules and reports the broken ones (a ValidationException).</summary>
    public class ShowAllContextsController : DevExpress.ExpressApp.ViewController
    {
        public ShowAllContextsController()
        {
            ValidateAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "ShowAllContexts", "RecordEdit");
            ValidateAction.Caption = "Validate";
            ValidateAction.Execute += ValidateAction_Execute;
        }

        public DevExpress.ExpressApp.Actions.SimpleAction ValidateAction { get; private set; }

        private void ValidateAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            if (View != null && View.CurrentObject != null)
            {
                // Only the Save context is checked here, unlike the real Validate action, which
                // checks the current object against the rules of every context.
                Validator.RuleSet.Validate(ObjectSpace, View.CurrentObject, DefaultContexts.Save);
            }
        }
    }
}

namespace DevExpress.ExpressApp.Validation.ValidationResultsWindow
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

// Stand-in for DevExpress.ExpressApp.Validation and the rule-set side of DevExpress.Persistent.Validation: only what NorneVio calls.
using System;
using System.Collections.Generic;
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

        /// <summary>Invalid when any item is invalid, Valid when some item is valid, otherwise Skipped.</summary>
        public ValidationState State
        {
            get
            {
                ValidationState state = ValidationState.Skipped;
                foreach (RuleSetValidationResultItem item in results)
                {
                    if (item.State == ValidationState.Invalid)
                    {
                        return ValidationState.Invalid;
                    }
                    if (item.State == ValidationState.Valid)
                    {
                        state = ValidationState.Valid;
                    }
                }
                return state;
            }
        }

        public string GetFormattedErrorMessage()
        {
            List<string> lines = new List<string>();
            foreach (RuleSetValidationResultItem item in results)
            {
                if (item.State == ValidationState.Invalid)
                {
                    lines.Add(item.ErrorMessage);
                }
            }
            return string.Join(Environment.NewLine, lines);
        }
    }

    /// <summary>A rule checked by the rule set: a predicate over the target and the context.</summary>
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

    /// <summary>Keeps the registered rules and checks a target against those of a context.</summary>
    public class RuleSet
    {
        private readonly List<RuleSetRule> rules = new List<RuleSetRule>();

        public IList<RuleSetRule> Rules
        {
            get { return rules; }
        }

        public virtual RuleSetValidationResult ValidateTarget(IObjectSpace objectSpace, object target, DefaultContexts contexts)
        {
            return ValidateTarget(objectSpace, target, contexts.ToString());
        }

        public virtual RuleSetValidationResult ValidateTarget(IObjectSpace objectSpace, object target, string contexts)
        {
            RuleSetValidationResult result = new RuleSetValidationResult();
            if (target == null)
            {
                return result;
            }
            string[] contextNames = (contexts ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (RuleSetRule rule in rules)
            {
                if (rule.TargetType != null && !rule.TargetType.IsInstanceOfType(target))
                {
                    continue;
                }
                if (Array.IndexOf(contextNames, rule.Context) < 0)
                {
                    continue;
                }
                bool valid = rule.IsValid == null || rule.IsValid(target);
                result.Results.Add(new RuleSetValidationResultItem(target, rule.Id, valid ? ValidationState.Valid : ValidationState.Invalid, valid ? string.Empty : rule.Message));
            }
            return result;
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
    public sealed class ValidationModule : DevExpress.ExpressApp.ModuleBase
    {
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

    /// <summary>Validates objects on commit; asks NeedToValidateObject for each object.</summary>
    public class PersistenceValidationController : DevExpress.ExpressApp.ViewController
    {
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
    /// <summary>Offers the Validate action that checks the current object in every context.</summary>
    public class ShowAllContextsController : DevExpress.ExpressApp.ViewController
    {
        public ShowAllContextsController()
        {
            ValidateAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "ShowAllContexts", "RecordEdit");
            ValidateAction.Caption = "Validate";
        }

        public DevExpress.ExpressApp.Actions.SimpleAction ValidateAction { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Validation.ValidationResultsWindow
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

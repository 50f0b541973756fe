// Stand-in for DevExpress.Persistent.Validation rule attributes and their enums: only what NorneVio calls.
using System;
using System.Text.RegularExpressions;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Validation
{
    /// <summary>The moments a rule is checked at.</summary>
    [Flags]
    public enum DefaultContexts { Save = 1, Delete = 2 }

    /// <summary>
    /// Whether a rule's criteria sees uncommitted changes (InTransaction) or only stored data
    /// (BeforeTransaction). The values are PersistentCriteriaEvaluationBehavior ones, so either
    /// spelling fits a rule's CriteriaEvaluationBehavior property.
    /// </summary>
    public static class CriteriaEvaluationBehavior
    {
        public const PersistentCriteriaEvaluationBehavior BeforeTransaction = PersistentCriteriaEvaluationBehavior.BeforeTransaction;
        public const PersistentCriteriaEvaluationBehavior InTransaction = PersistentCriteriaEvaluationBehavior.InTransaction;
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message) { }

        public ValidationException(string message, RuleSetValidationResult result) : base(message)
        {
            Result = result;
        }

        public RuleSetValidationResult Result { get; }
    }

    /// <summary>What every rule attribute carries: its id, the contexts it runs in, its message and whether it is inverted.</summary>
    public abstract class RuleBaseAttribute : Attribute
    {
        protected RuleBaseAttribute(string id, DefaultContexts targetContexts)
        {
            Id = id;
            TargetContexts = targetContexts;
        }

        public string Id { get; }
        public DefaultContexts TargetContexts { get; }
        public string CustomMessageTemplate { get; set; }
        public bool InvertResult { get; set; }
        public bool SkipNullOrEmptyValues { get; set; } = true;
        public string TargetCriteria { get; set; }
        public PersistentCriteriaEvaluationBehavior CriteriaEvaluationBehavior { get; set; } = PersistentCriteriaEvaluationBehavior.InTransaction;

        public bool AppliesTo(DefaultContexts context) => (TargetContexts & context) != 0;
    }

    /// <summary>The member must have a value (not null, not empty text, not an empty Guid).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RuleRequiredFieldAttribute : RuleBaseAttribute
    {
        public RuleRequiredFieldAttribute() : this(null, DefaultContexts.Save) { }
        public RuleRequiredFieldAttribute(DefaultContexts targetContexts) : this(null, targetContexts) { }
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts, string messageTemplate) : base(id, targetContexts) { CustomMessageTemplate = messageTemplate; }

        public static bool HasValue(object value)
        {
            if (value == null || value is DBNull) return false;
            string text = value as string;
            if (text != null) return text.Trim().Length > 0;
            if (value is Guid) return (Guid)value != Guid.Empty;
            if (value is DateTime) return (DateTime)value != DateTime.MinValue;
            return true;
        }
    }

    /// <summary>The member's value must lie between the bounds (inclusive).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RuleRangeAttribute : RuleBaseAttribute
    {
        public RuleRangeAttribute(object minimumValue, object maximumValue) : this(null, DefaultContexts.Save, minimumValue, maximumValue) { }

        public RuleRangeAttribute(string id, DefaultContexts targetContexts, object minimumValue, object maximumValue) : base(id, targetContexts)
        {
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
        }

        public object MinimumValue { get; }
        public object MaximumValue { get; }

        public bool Fits(object value)
        {
            if (value == null) return SkipNullOrEmptyValues;
            int? low = DevExpress.Data.Filtering.Helpers.ExpressionEvaluator.Compare(value, MinimumValue);
            int? high = DevExpress.Data.Filtering.Helpers.ExpressionEvaluator.Compare(value, MaximumValue);
            return low >= 0 && high <= 0;
        }
    }

    /// <summary>The member's text must match the pattern.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RuleRegularExpressionAttribute : RuleBaseAttribute
    {
        public RuleRegularExpressionAttribute(string pattern) : this(null, DefaultContexts.Save, pattern) { }
        public RuleRegularExpressionAttribute(string id, DefaultContexts targetContexts, string pattern) : base(id, targetContexts) { Pattern = pattern; }
        public string Pattern { get; }

        public bool Fits(object value)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text)) return SkipNullOrEmptyValues;
            return Regex.IsMatch(text, Pattern);
        }
    }

    /// <summary>No other object of the class (matching TargetCriteria) may have the same value.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RuleUniqueValueAttribute : RuleBaseAttribute
    {
        public RuleUniqueValueAttribute() : this(null, DefaultContexts.Save) { }
        public RuleUniqueValueAttribute(DefaultContexts targetContexts) : this(null, targetContexts) { }
        public RuleUniqueValueAttribute(string id, DefaultContexts targetContexts) : base(id, targetContexts) { }
        public string MessageTemplateMustBeUnique { get; set; }
    }

    /// <summary>The object must satisfy the criteria (checked against the object itself).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public sealed class RuleCriteriaAttribute : RuleBaseAttribute
    {
        public RuleCriteriaAttribute(string criteria) : this(null, DefaultContexts.Save, criteria) { }
        public RuleCriteriaAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { Criteria = criteria; }
        public RuleCriteriaAttribute(string id, DefaultContexts targetContexts, string criteria, string messageTemplate) : this(id, targetContexts, criteria) { CustomMessageTemplate = messageTemplate; }
        public string Criteria { get; }
    }

    /// <summary>Some object of the class must satisfy the criteria (with InvertResult: none may).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public sealed class RuleObjectExistsAttribute : RuleBaseAttribute
    {
        public RuleObjectExistsAttribute(string id, DefaultContexts targetContexts, string criteria) : base(id, targetContexts) { Criteria = criteria; }
        public RuleObjectExistsAttribute(string id, DefaultContexts targetContexts, string criteria, string messageTemplate) : this(id, targetContexts, criteria) { CustomMessageTemplate = messageTemplate; }
        public string Criteria { get; }
        public Type LooksFor { get; set; }
    }

    /// <summary>
    /// The object must be referenced by some LooksFor object through ReferencePropertyName; with
    /// InvertResult (as NorneVio uses it on delete) it must not be referenced.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true, Inherited = true)]
    public sealed class RuleIsReferencedAttribute : RuleBaseAttribute
    {
        public RuleIsReferencedAttribute(string name, DefaultContexts targetContexts, Type looksFor, string referencePropertyName)
            : base(name, targetContexts)
        {
            LooksFor = looksFor;
            ReferencePropertyName = referencePropertyName;
        }

        public RuleIsReferencedAttribute(string name, DefaultContexts targetContexts, Type looksFor, string referencePropertyName, string messageTemplate)
            : this(name, targetContexts, looksFor, referencePropertyName)
        {
            CustomMessageTemplate = messageTemplate;
        }

        public Type LooksFor { get; }
        public string ReferencePropertyName { get; }
        public string MessageTemplateMustBeReferenced { get; set; }
        public string MessageTemplateMustNotBeReferenced { get; set; }
    }
}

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
        /// <summary>
        /// Contexts here are only the two DefaultContexts flags, matched by AppliesTo. XAF rule
        /// attributes also accept context ids as text (TargetContextIDs) for custom contexts, which
        /// this stub cannot express.
        /// </summary>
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

namespace DevExpress.Persistent.Validation
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using DevExpress.Data.Filtering;
    using DevExpress.Data.Filtering.Helpers;

    /// <summary>A broken rule found by RuleAttributeValidator.</summary>
    public class RuleAttributeViolation
    {
        public RuleAttributeViolation(string ruleId, object target, string memberName, string message)
        {
            RuleId = ruleId;
            Target = target;
            MemberName = memberName;
            Message = message;
        }

        public string RuleId { get; }
        public object Target { get; }
        public string MemberName { get; }
        public string Message { get; }
    }

    /// <summary>
    /// Checks an object against the rule attributes on its class and members for one context.
    /// Rules that look at other objects (unique value, object exists, is referenced) read the
    /// live objects of the target's session; for objects without a session they are skipped.
    /// </summary>
    public static class RuleAttributeValidator
    {
        public static IList<RuleAttributeViolation> Check(object target, DefaultContexts context)
        {
            List<RuleAttributeViolation> violations = new List<RuleAttributeViolation>();
            if (target == null) return violations;
            Type type = target.GetType();
            Session session = (target as XPBaseObject)?.Session;
            foreach (RuleBaseAttribute rule in type.GetCustomAttributes(typeof(RuleBaseAttribute), true).Cast<RuleBaseAttribute>().Where(r => r.AppliesTo(context)))
            {
                string message = ClassRuleMessage(rule, target, session);
                if (message != null) violations.Add(new RuleAttributeViolation(rule.Id, target, null, Format(message, target, null)));
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
            {
                foreach (RuleBaseAttribute rule in property.GetCustomAttributes(typeof(RuleBaseAttribute), true).Cast<RuleBaseAttribute>().Where(r => r.AppliesTo(context)))
                {
                    string message = MemberRuleMessage(rule, target, property, session);
                    if (message != null) violations.Add(new RuleAttributeViolation(rule.Id, target, property.Name, Format(message, target, property.Name)));
                }
            }
            return violations;
        }

        static string ClassRuleMessage(RuleBaseAttribute rule, object target, Session session)
        {
            RuleCriteriaAttribute criteriaRule = rule as RuleCriteriaAttribute;
            if (criteriaRule != null)
            {
                bool fits = new ExpressionEvaluator(CriteriaOperator.Parse(criteriaRule.Criteria)).Fit(target);
                return fits != rule.InvertResult ? null : rule.CustomMessageTemplate ?? "\"{TargetObject}\" does not satisfy the rule " + rule.Id + ".";
            }
            if (session == null) return null;
            RuleObjectExistsAttribute existsRule = rule as RuleObjectExistsAttribute;
            if (existsRule != null)
            {
                ExpressionEvaluator evaluator = new ExpressionEvaluator(CriteriaOperator.Parse(existsRule.Criteria));
                bool exists = session.GetObjects(existsRule.LooksFor ?? target.GetType(), null).Cast<object>().Any(o => !ReferenceEquals(o, target) && evaluator.Fit(o));
                return exists != rule.InvertResult ? null : rule.CustomMessageTemplate ?? "The rule " + rule.Id + " is broken.";
            }
            RuleIsReferencedAttribute referencedRule = rule as RuleIsReferencedAttribute;
            if (referencedRule != null)
            {
                bool referenced = session.GetObjects(referencedRule.LooksFor, null).Cast<object>()
                    .Any(o => !ReferenceEquals(o, target) && ReferenceEquals(ExpressionEvaluator.GetPropertyValue(o, referencedRule.ReferencePropertyName), target));
                if (referenced == rule.InvertResult)
                {
                    return rule.InvertResult
                        ? referencedRule.MessageTemplateMustBeReferenced ?? rule.CustomMessageTemplate ?? "The {TargetObject} object must not be referenced."
                        : referencedRule.MessageTemplateMustNotBeReferenced ?? rule.CustomMessageTemplate ?? "The {TargetObject} object must be referenced.";
                }
            }
            return null;
        }

        static string MemberRuleMessage(RuleBaseAttribute rule, object target, PropertyInfo property, Session session)
        {
            object value = property.GetValue(target, null);
            if (rule is RuleRequiredFieldAttribute)
            {
                return RuleRequiredFieldAttribute.HasValue(value) ? null : rule.CustomMessageTemplate ?? "\"{TargetPropertyName}\" must not be empty.";
            }
            RuleRangeAttribute range = rule as RuleRangeAttribute;
            if (range != null)
            {
                return range.Fits(value) ? null : rule.CustomMessageTemplate ?? "\"{TargetPropertyName}\" must be from " + range.MinimumValue + " to " + range.MaximumValue + ".";
            }
            RuleRegularExpressionAttribute pattern = rule as RuleRegularExpressionAttribute;
            if (pattern != null)
            {
                return pattern.Fits(value) ? null : rule.CustomMessageTemplate ?? "\"{TargetPropertyName}\" does not match the required format.";
            }
            RuleUniqueValueAttribute unique = rule as RuleUniqueValueAttribute;
            if (unique != null && session != null)
            {
                ExpressionEvaluator targetFilter = new ExpressionEvaluator(CriteriaOperator.Parse(unique.TargetCriteria));
                if (!targetFilter.Fit(target)) return null;
                bool duplicate = session.GetObjects(target.GetType(), null).Cast<object>()
                    .Any(o => !ReferenceEquals(o, target) && targetFilter.Fit(o) && ExpressionEvaluator.AreEqual(property.GetValue(o, null), value));
                return duplicate ? unique.MessageTemplateMustBeUnique ?? rule.CustomMessageTemplate ?? "\"{TargetPropertyName}\" must be unique." : null;
            }
            return null;
        }

        /// <summary>{TargetObject} is the object's display text: its default property (XafDefaultProperty, DefaultProperty), else ToString.</summary>
        static string Format(string template, object target, string memberName)
        {
            return template.Replace("{TargetObject}", DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(target)).Replace("{TargetPropertyName}", memberName ?? string.Empty);
        }
    }
}

// Stand-in for DevExpress.Data.Filtering.Helpers.ExpressionEvaluator: evaluates criteria against objects by reflection over property paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        readonly CriteriaOperator criteria;
        readonly IDictionary<string, object> parameters;

        /// <summary>
        /// Here values are read from each object by reflection over the member names in the
        /// criteria. The library's ExpressionEvaluator constructors instead take a
        /// PropertyDescriptorCollection or an EvaluatorContextDescriptor along with the criteria,
        /// so this stub has no way to pass in a property descriptor.
        /// </summary>
        public ExpressionEvaluator(CriteriaOperator criteria) : this(criteria, null) { }

        /// <summary>Named parameters (?Name) take their values from the dictionary when one is given.</summary>
        public ExpressionEvaluator(CriteriaOperator criteria, IDictionary<string, object> parameters)
        {
            this.criteria = criteria;
            this.parameters = parameters;
        }

        public CriteriaOperator Criteria => criteria;

        public object Evaluate(object target)
        {
            return Eval(criteria, target, null);
        }

        /// <summary>True when the criteria holds for the object; an empty criteria fits everything.</summary>
        public bool Fit(object target)
        {
            if (ReferenceEquals(criteria, null)) return true;
            return IsTrue(Eval(criteria, target, null));
        }

        public IEnumerable<T> Filter<T>(IEnumerable<T> source)
        {
            return source.Where(item => Fit(item));
        }

        public ICollection Filter(ICollection source)
        {
            return source.Cast<object>().Where(Fit).ToList();
        }

        #region evaluation
        object Eval(CriteriaOperator node, object target, object parent)
        {
            if (ReferenceEquals(node, null)) return null;

            OperandParameter parameter = node as OperandParameter;
            if (parameter != null)
            {
                object named;
                if (parameters != null && parameter.ParameterName != null && parameters.TryGetValue(parameter.ParameterName, out named)) return named;
                return parameter.Value;
            }

            OperandValue value = node as OperandValue;
            if (value != null) return value.Value;

            OperandProperty property = node as OperandProperty;
            if (property != null)
            {
                if (property.PropertyName == "^") return parent;
                if (property.PropertyName.StartsWith("^."))
                {
                    return GetPropertyValue(parent, property.PropertyName.Substring(2));
                }
                return GetPropertyValue(target, property.PropertyName);
            }

            GroupOperator group = node as GroupOperator;
            if (group != null)
            {
                if (group.OperatorType == GroupOperatorType.And) return group.Operands.All(o => IsTrue(Eval(o, target, parent)));
                return group.Operands.Any(o => IsTrue(Eval(o, target, parent)));
            }

            BinaryOperator binary = node as BinaryOperator;
            if (binary != null) return EvalBinary(binary.OperatorType, Eval(binary.LeftOperand, target, parent), Eval(binary.RightOperand, target, parent));

            UnaryOperator unary = node as UnaryOperator;
            if (unary != null)
            {
                object operand = Eval(unary.Operand, target, parent);
                switch (unary.OperatorType)
                {
                    case UnaryOperatorType.Not: return !IsTrue(operand);
                    case UnaryOperatorType.IsNull: return operand == null || operand is DBNull;
                    case UnaryOperatorType.Minus: return operand == null ? null : Arithmetic(BinaryOperatorType.Minus, 0, operand);
                    case UnaryOperatorType.BitwiseNot: return operand == null ? null : (object)~Convert.ToInt64(operand);
                    default: return operand;
                }
            }

            InOperator inOperator = node as InOperator;
            if (inOperator != null)
            {
                object left = Eval(inOperator.LeftOperand, target, parent);
                return inOperator.Operands.Any(o => AreEqual(left, Eval(o, target, parent)));
            }

            BetweenOperator between = node as BetweenOperator;
            if (between != null)
            {
                object test = Eval(between.TestExpression, target, parent);
                int? low = Compare(test, Eval(between.BeginExpression, target, parent));
                int? high = Compare(test, Eval(between.EndExpression, target, parent));
                return low.HasValue && high.HasValue && low.Value >= 0 && high.Value <= 0;
            }

            FunctionOperator function = node as FunctionOperator;
            if (function != null) return EvalFunction(function, target, parent);

            AggregateOperand aggregate = node as AggregateOperand;
            if (aggregate != null) return EvalAggregate(aggregate, target);

            return null;
        }

        object EvalAggregate(AggregateOperand aggregate, object target)
        {
            object collection = ReferenceEquals(aggregate.CollectionProperty, null) ? null : GetPropertyValue(target, aggregate.CollectionProperty.PropertyName);
            IEnumerable items = collection as IEnumerable;
            List<object> matching = new List<object>();
            if (items != null && !(collection is string))
            {
                foreach (object item in items)
                {
                    if (ReferenceEquals(aggregate.Condition, null) || IsTrue(Eval(aggregate.Condition, item, target))) matching.Add(item);
                }
            }
            switch (aggregate.AggregateType)
            {
                case Aggregate.Exists: return matching.Count > 0;
                case Aggregate.Count: return matching.Count;
                case Aggregate.Single: return matching.Count == 1 ? (ReferenceEquals(aggregate.AggregatedExpression, null) ? matching[0] : Eval(aggregate.AggregatedExpression, matching[0], target)) : null;
            }
            List<object> values = matching.Select(item => ReferenceEquals(aggregate.AggregatedExpression, null) ? item : Eval(aggregate.AggregatedExpression, item, target)).Where(v => v != null).ToList();
            if (values.Count == 0) return aggregate.AggregateType == Aggregate.Sum ? (object)0 : null;
            switch (aggregate.AggregateType)
            {
                case Aggregate.Sum: return values.Aggregate((a, b) => Arithmetic(BinaryOperatorType.Plus, a, b));
                case Aggregate.Avg: return values.Select(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)).Average();
                case Aggregate.Max: return values.Aggregate((a, b) => (Compare(a, b) ?? 0) >= 0 ? a : b);
                default: return values.Aggregate((a, b) => (Compare(a, b) ?? 0) <= 0 ? a : b);
            }
        }

        static object EvalBinary(BinaryOperatorType type, object left, object right)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return AreEqual(left, right);
                case BinaryOperatorType.NotEqual: return !AreEqual(left, right);
                case BinaryOperatorType.Greater: return Compare(left, right) > 0;
                case BinaryOperatorType.GreaterOrEqual: return Compare(left, right) >= 0;
                case BinaryOperatorType.Less: return Compare(left, right) < 0;
                case BinaryOperatorType.LessOrEqual: return Compare(left, right) <= 0;
                case BinaryOperatorType.Like: return Like(left, right);
                default: return Arithmetic(type, left, right);
            }
        }

        static bool Like(object left, object right)
        {
            if (left == null || right == null) return false;
            string pattern = "^" + Regex.Escape(right.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(left.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        static object Arithmetic(BinaryOperatorType type, object left, object right)
        {
            if (left == null || right == null) return null;
            if (type == BinaryOperatorType.Plus && (left is string || right is string)) return Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
            if (left is DateTime && right is TimeSpan)
            {
                return type == BinaryOperatorType.Minus ? (DateTime)left - (TimeSpan)right : (DateTime)left + (TimeSpan)right;
            }
            if (left is DateTime && right is DateTime && type == BinaryOperatorType.Minus) return (DateTime)left - (DateTime)right;
            bool integral = IsIntegral(left) && IsIntegral(right);
            if (integral)
            {
                long a = Convert.ToInt64(left), b = Convert.ToInt64(right);
                switch (type)
                {
                    case BinaryOperatorType.Plus: return Narrow(a + b);
                    case BinaryOperatorType.Minus: return Narrow(a - b);
                    case BinaryOperatorType.Multiply: return Narrow(a * b);
                    case BinaryOperatorType.Divide: return b == 0 ? null : Narrow(a / b);
                    case BinaryOperatorType.Modulo: return b == 0 ? null : Narrow(a % b);
                    case BinaryOperatorType.BitwiseAnd: return Narrow(a & b);
                    case BinaryOperatorType.BitwiseOr: return Narrow(a | b);
                    case BinaryOperatorType.BitwiseXor: return Narrow(a ^ b);
                }
            }
            if (left is double || right is double || left is float || right is float)
            {
                double a = Convert.ToDouble(left, CultureInfo.InvariantCulture), b = Convert.ToDouble(right, CultureInfo.InvariantCulture);
                switch (type)
                {
                    case BinaryOperatorType.Plus: return a + b;
                    case BinaryOperatorType.Minus: return a - b;
                    case BinaryOperatorType.Multiply: return a * b;
                    case BinaryOperatorType.Divide: return a / b;
                    default: return a % b;
                }
            }
            decimal x = Convert.ToDecimal(left, CultureInfo.InvariantCulture), y = Convert.ToDecimal(right, CultureInfo.InvariantCulture);
            switch (type)
            {
                case BinaryOperatorType.Plus: return x + y;
                case BinaryOperatorType.Minus: return x - y;
                case BinaryOperatorType.Multiply: return x * y;
                case BinaryOperatorType.Divide: return y == 0 ? null : (object)(x / y);
                default: return y == 0 ? null : (object)(x % y);
            }
        }

        static object Narrow(long value)
        {
            return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
        }

        object EvalFunction(FunctionOperator function, object target, object parent)
        {
            List<CriteriaOperator> operands = function.Operands;
            if (function.OperatorType == FunctionOperatorType.Iif)
            {
                // Iif(c1, v1, c2, v2, ..., else): only the chosen branch is evaluated.
                int i = 0;
                for (; i + 1 < operands.Count; i += 2)
                {
                    if (IsTrue(Eval(operands[i], target, parent))) return Eval(operands[i + 1], target, parent);
                }
                return i < operands.Count ? Eval(operands[i], target, parent) : null;
            }
            object[] args = operands.Select(o => Eval(o, target, parent)).ToArray();
            object a0 = args.Length > 0 ? args[0] : null;
            object a1 = args.Length > 1 ? args[1] : null;
            DateTime today = DateTime.Today;
            switch (function.OperatorType)
            {
                case FunctionOperatorType.Custom:
                    return EvalCustom(Convert.ToString(a0), args.Skip(1).ToArray(), target);
                case FunctionOperatorType.IsNull:
                    return args.Length > 1 ? (a0 ?? a1) : (object)(a0 == null || a0 is DBNull);
                case FunctionOperatorType.IsNullOrEmpty: return a0 == null || a0 is DBNull || Convert.ToString(a0, CultureInfo.InvariantCulture).Length == 0;
                case FunctionOperatorType.Concat: return string.Concat(args.Select(a => Convert.ToString(a, CultureInfo.CurrentCulture)));
                case FunctionOperatorType.ToStr: return a0 == null ? null : Convert.ToString(a0, CultureInfo.CurrentCulture);
                case FunctionOperatorType.Trim: return a0 == null ? null : a0.ToString().Trim();
                case FunctionOperatorType.Len: return a0 == null ? null : (object)a0.ToString().Length;
                case FunctionOperatorType.Upper: return a0 == null ? null : a0.ToString().ToUpper();
                case FunctionOperatorType.Lower: return a0 == null ? null : a0.ToString().ToLower();
                case FunctionOperatorType.Substring:
                    if (a0 == null) return null;
                    string text = a0.ToString();
                    int start = Math.Min(Convert.ToInt32(a1), text.Length);
                    return args.Length > 2 ? text.Substring(start, Math.Min(Convert.ToInt32(args[2]), text.Length - start)) : text.Substring(start);
                case FunctionOperatorType.Contains: return a0 != null && a1 != null && a0.ToString().IndexOf(a1.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
                case FunctionOperatorType.StartsWith: return a0 != null && a1 != null && a0.ToString().StartsWith(a1.ToString(), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.EndsWith: return a0 != null && a1 != null && a0.ToString().EndsWith(a1.ToString(), StringComparison.OrdinalIgnoreCase);
                case FunctionOperatorType.Replace: return a0 == null ? null : a0.ToString().Replace(Convert.ToString(a1), Convert.ToString(args.Length > 2 ? args[2] : ""));
                case FunctionOperatorType.Abs: return a0 == null ? null : (object)Math.Abs(Convert.ToDecimal(a0));
                case FunctionOperatorType.Round: return a0 == null ? null : (object)Math.Round(Convert.ToDecimal(a0), args.Length > 1 ? Convert.ToInt32(a1) : 0, MidpointRounding.AwayFromZero);
                case FunctionOperatorType.Floor: return a0 == null ? null : (object)Math.Floor(Convert.ToDecimal(a0));
                case FunctionOperatorType.Ceiling: return a0 == null ? null : (object)Math.Ceiling(Convert.ToDecimal(a0));
                case FunctionOperatorType.ToInt: return a0 == null ? null : (object)Convert.ToInt32(a0, CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToLong: return a0 == null ? null : (object)Convert.ToInt64(a0, CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToDecimal: return a0 == null ? null : (object)Convert.ToDecimal(a0, CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToDouble: return a0 == null ? null : (object)Convert.ToDouble(a0, CultureInfo.InvariantCulture);
                case FunctionOperatorType.ToFloat: return a0 == null ? null : (object)Convert.ToSingle(a0, CultureInfo.InvariantCulture);
                case FunctionOperatorType.GetDate: return a0 is DateTime ? (object)((DateTime)a0).Date : null;
                case FunctionOperatorType.GetYear: return a0 is DateTime ? (object)((DateTime)a0).Year : null;
                case FunctionOperatorType.GetMonth: return a0 is DateTime ? (object)((DateTime)a0).Month : null;
                case FunctionOperatorType.GetDay: return a0 is DateTime ? (object)((DateTime)a0).Day : null;
                case FunctionOperatorType.GetHour: return a0 is DateTime ? (object)((DateTime)a0).Hour : null;
                case FunctionOperatorType.GetMinute: return a0 is DateTime ? (object)((DateTime)a0).Minute : null;
                case FunctionOperatorType.GetSecond: return a0 is DateTime ? (object)((DateTime)a0).Second : null;
                case FunctionOperatorType.GetDayOfWeek: return a0 is DateTime ? (object)(int)((DateTime)a0).DayOfWeek : null;
                case FunctionOperatorType.GetDayOfYear: return a0 is DateTime ? (object)((DateTime)a0).DayOfYear : null;
                case FunctionOperatorType.AddDays: return a0 is DateTime ? (object)((DateTime)a0).AddDays(Convert.ToDouble(a1)) : null;
                case FunctionOperatorType.AddMonths: return a0 is DateTime ? (object)((DateTime)a0).AddMonths(Convert.ToInt32(a1)) : null;
                case FunctionOperatorType.AddYears: return a0 is DateTime ? (object)((DateTime)a0).AddYears(Convert.ToInt32(a1)) : null;
                case FunctionOperatorType.AddHours: return a0 is DateTime ? (object)((DateTime)a0).AddHours(Convert.ToDouble(a1)) : null;
                case FunctionOperatorType.AddMinutes: return a0 is DateTime ? (object)((DateTime)a0).AddMinutes(Convert.ToDouble(a1)) : null;
                case FunctionOperatorType.DateDiffDay: return a0 is DateTime && a1 is DateTime ? (object)(((DateTime)a1).Date - ((DateTime)a0).Date).Days : null;
                case FunctionOperatorType.Now:
                case FunctionOperatorType.LocalDateTimeNow: return DateTime.Now;
                case FunctionOperatorType.UtcNow: return DateTime.UtcNow;
                case FunctionOperatorType.Today:
                case FunctionOperatorType.LocalDateTimeToday: return today;
                case FunctionOperatorType.LocalDateTimeYesterday: return today.AddDays(-1);
                case FunctionOperatorType.LocalDateTimeTomorrow: return today.AddDays(1);
                case FunctionOperatorType.LocalDateTimeThisMonth: return new DateTime(today.Year, today.Month, 1);
                case FunctionOperatorType.LocalDateTimeThisYear: return new DateTime(today.Year, 1, 1);
                // Weeks here always start on Monday, whatever the culture. Monday, Wednesday and
                // Sunday give offsets 0, 2 and 6, and LastWeek and NextWeek move a further 7 days
                // back or forward. The library's LocalDateTimeThisWeek, LastWeek and NextWeek take
                // the first day of the week from the current culture.
                case FunctionOperatorType.LocalDateTimeThisWeek: return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                case FunctionOperatorType.LocalDateTimeLastWeek: return today.AddDays(-(((int)today.DayOfWeek + 6) % 7) - 7);
                case FunctionOperatorType.LocalDateTimeNextWeek: return today.AddDays(-(((int)today.DayOfWeek + 6) % 7) + 7);
            }
            return null;
        }

        static object EvalCustom(string name, object[] args, object target)
        {
            ICustomFunctionOperator custom = CriteriaOperator.GetCustomFunction(name);
            if (custom != null) return custom.Evaluate(args);
            switch ((name ?? string.Empty).ToLowerInvariant())
            {
                case "isnewobject":
                    DevExpress.Xpo.IXPSimpleObject persistent = (args.Length > 0 ? args[0] : target) as DevExpress.Xpo.IXPSimpleObject;
                    return persistent != null && persistent.Session != null && persistent.Session.IsNewObject(persistent);
                case "currentuserid":
                    return GetObjectKey(DevExpress.ExpressApp.SecuritySystem.CurrentUser);
                case "currentusername":
                    return DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
            }
            return null;
        }
        #endregion

        #region values
        /// <summary>Reads a dotted property path ("Customer.Name"); "This" is the object itself, a null on the way gives null.</summary>
        public static object GetPropertyValue(object target, string path)
        {
            if (string.IsNullOrEmpty(path)) return target;
            object current = target;
            foreach (string part in path.Split('.'))
            {
                if (current == null) return null;
                string name = part.Trim();
                if (name.Length == 0 || string.Equals(name, "This", StringComparison.OrdinalIgnoreCase)) continue;
                current = GetMemberValue(current, name);
            }
            return current;
        }

        static object GetMemberValue(object target, string name)
        {
            IDictionary dictionary = target as IDictionary;
            if (dictionary != null) return dictionary.Contains(name) ? dictionary[name] : null;
            Type type = target.GetType();
            PropertyInfo property = FindProperty(type, name);
            if (property != null) return property.GetValue(target, null);
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return field.GetValue(target);
            DevExpress.Xpo.XPBaseObject persistent = target as DevExpress.Xpo.XPBaseObject;
            if (persistent != null) return persistent.GetMemberValue(name);
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(target).Find(name, true);
            return descriptor != null ? descriptor.GetValue(target) : null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0) return property;
            }
            return null;
        }

        /// <summary>The key of a persistent object, or the value itself for anything else.</summary>
        public static object GetObjectKey(object value)
        {
            DevExpress.Xpo.IXPSimpleObject persistent = value as DevExpress.Xpo.IXPSimpleObject;
            if (persistent != null) return DevExpress.Xpo.Session.GetKeyValueOf(persistent);
            return value;
        }

        public static bool IsTrue(object value)
        {
            if (value == null || value is DBNull) return false;
            if (value is bool) return (bool)value;
            if (value is string)
            {
                bool parsed;
                return bool.TryParse((string)value, out parsed) && parsed;
            }
            if (IsNumeric(value)) return Convert.ToDecimal(value) != 0;
            return true;
        }

        static bool IsIntegral(object value)
        {
            return value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ushort || value is ulong || value is Enum;
        }

        static bool IsNumeric(object value)
        {
            return IsIntegral(value) || value is decimal || value is double || value is float;
        }

        /// <summary>Brings two values to comparable forms: numbers and enums as decimals, text converted to the other side's type, persistent objects as keys.</summary>
        static void Coerce(ref object left, ref object right)
        {
            if (left is DBNull) left = null;
            if (right is DBNull) right = null;
            if (left == null || right == null || left.GetType() == right.GetType()) return;
            bool leftPersistent = left is DevExpress.Xpo.IXPSimpleObject, rightPersistent = right is DevExpress.Xpo.IXPSimpleObject;
            if (leftPersistent != rightPersistent)
            {
                if (leftPersistent) left = GetObjectKey(left); else right = GetObjectKey(right);
                if (left == null || right == null || left.GetType() == right.GetType()) return;
            }
            if (IsNumeric(left) && IsNumeric(right))
            {
                left = Convert.ToDecimal(left, CultureInfo.InvariantCulture);
                right = Convert.ToDecimal(right, CultureInfo.InvariantCulture);
                return;
            }
            if (left is string && !(right is string)) left = FromText((string)left, right.GetType()) ?? left;
            else if (right is string && !(left is string)) right = FromText((string)right, left.GetType()) ?? right;
            if (left != null && right != null && left.GetType() != right.GetType() && (left is string || right is string))
            {
                left = Convert.ToString(left, CultureInfo.InvariantCulture);
                right = Convert.ToString(right, CultureInfo.InvariantCulture);
            }
        }

        static object FromText(string text, Type type)
        {
            try
            {
                if (type.IsEnum) return Enum.Parse(type, text, true);
                if (type == typeof(bool)) return bool.Parse(text);
                if (type == typeof(Guid)) return new Guid(text);
                if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
                if (IsNumericType(type)) return Convert.ChangeType(decimal.Parse(text, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            catch (Exception) { }
            return null;
        }

        static bool IsNumericType(Type type)
        {
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(decimal) || type == typeof(double) || type == typeof(float);
        }

        public static bool AreEqual(object left, object right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (left is DevExpress.Xpo.IXPSimpleObject && right is DevExpress.Xpo.IXPSimpleObject)
            {
                // The same record loaded in two sessions: equal when the class and the key match.
                object leftKey = GetObjectKey(left), rightKey = GetObjectKey(right);
                return leftKey != null && !Guid.Empty.Equals(leftKey) && (left.GetType().IsInstanceOfType(right) || right.GetType().IsInstanceOfType(left)) && leftKey.Equals(rightKey);
            }
            Coerce(ref left, ref right);
            if (left == null || right == null) return left == null && right == null;
            if (left is string && right is string) return string.Equals((string)left, (string)right, StringComparison.Ordinal);
            return left.Equals(right);
        }

        /// <summary>Orders two values; null when either is null or they can't be compared.</summary>
        public static int? Compare(object left, object right)
        {
            Coerce(ref left, ref right);
            if (left == null || right == null) return null;
            if (left is string && right is string) return string.Compare((string)left, (string)right, StringComparison.CurrentCulture);
            IComparable comparable = left as IComparable;
            if (comparable != null && left.GetType() == right.GetType()) return comparable.CompareTo(right);
            return null;
        }
        #endregion
    }
}

// Stand-in for DevExpress.Data.Filtering criteria text output: writes criteria back in the syntax CriteriaParser reads.
using System;
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering.Helpers
{
    public static class CriteriaFormatter
    {
        public static string Format(CriteriaOperator criteria)
        {
            if (ReferenceEquals(criteria, null)) return string.Empty;

            OperandParameter parameter = criteria as OperandParameter;
            if (parameter != null && !string.IsNullOrEmpty(parameter.ParameterName)) return "?" + parameter.ParameterName;

            OperandValue value = criteria as OperandValue;
            if (value != null) return FormatValue(value.Value);

            OperandProperty property = criteria as OperandProperty;
            if (property != null) return property.PropertyName == "^" ? "^" : "[" + property.PropertyName + "]";

            BinaryOperator binary = criteria as BinaryOperator;
            if (binary != null) return Wrap(binary.LeftOperand) + " " + Symbol(binary.OperatorType) + " " + Wrap(binary.RightOperand);

            UnaryOperator unary = criteria as UnaryOperator;
            if (unary != null)
            {
                switch (unary.OperatorType)
                {
                    case UnaryOperatorType.Not: return "Not " + Wrap(unary.Operand);
                    case UnaryOperatorType.IsNull: return Wrap(unary.Operand) + " Is Null";
                    case UnaryOperatorType.Minus: return "-" + Wrap(unary.Operand);
                    case UnaryOperatorType.Plus: return "+" + Wrap(unary.Operand);
                    default: return "~" + Wrap(unary.Operand);
                }
            }

            GroupOperator group = criteria as GroupOperator;
            if (group != null)
            {
                string separator = group.OperatorType == GroupOperatorType.And ? " And " : " Or ";
                return string.Join(separator, group.Operands.Select(Wrap));
            }

            InOperator inOperator = criteria as InOperator;
            if (inOperator != null) return Wrap(inOperator.LeftOperand) + " In (" + string.Join(", ", inOperator.Operands.Select(Format)) + ")";

            BetweenOperator between = criteria as BetweenOperator;
            if (between != null) return Wrap(between.TestExpression) + " Between(" + Format(between.BeginExpression) + ", " + Format(between.EndExpression) + ")";

            FunctionOperator function = criteria as FunctionOperator;
            if (function != null)
            {
                if (function.OperatorType == FunctionOperatorType.Custom && function.Operands.Count > 0)
                {
                    OperandValue name = function.Operands[0] as OperandValue;
                    return (name != null ? Convert.ToString(name.Value) : "Custom") + "(" + string.Join(", ", function.Operands.Skip(1).Select(Format)) + ")";
                }
                return function.OperatorType + "(" + string.Join(", ", function.Operands.Select(Format)) + ")";
            }

            AggregateOperand aggregate = criteria as AggregateOperand;
            if (aggregate != null)
            {
                string text = Format(aggregate.CollectionProperty);
                if (!ReferenceEquals(aggregate.Condition, null)) text += "[" + Format(aggregate.Condition) + "]";
                if (aggregate.AggregateType != Aggregate.Exists || ReferenceEquals(aggregate.Condition, null))
                {
                    text += "." + aggregate.AggregateType + "(" + Format(aggregate.AggregatedExpression) + ")";
                }
                return text;
            }
            return criteria.GetType().Name;
        }

        static string Wrap(CriteriaOperator operand)
        {
            string text = Format(operand);
            if (operand is GroupOperator || operand is BinaryOperator || operand is InOperator || operand is BetweenOperator
                || (operand is UnaryOperator && ((UnaryOperator)operand).OperatorType != UnaryOperatorType.Minus))
            {
                return "(" + text + ")";
            }
            return text;
        }

        static string Symbol(BinaryOperatorType type)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.Like: return "Like";
                case BinaryOperatorType.BitwiseAnd: return "&";
                case BinaryOperatorType.BitwiseOr: return "|";
                case BinaryOperatorType.BitwiseXor: return "^";
                case BinaryOperatorType.Divide: return "/";
                case BinaryOperatorType.Modulo: return "%";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Plus: return "+";
                default: return "-";
            }
        }

        public static string FormatValue(object value)
        {
            if (value == null) return "null";
            if (value is string) return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is char) return "'" + value.ToString().Replace("'", "''") + "'";
            if (value is bool) return (bool)value ? "True" : "False";
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return "#" + (date.TimeOfDay == TimeSpan.Zero ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)) + "#";
            }
            if (value is Guid) return "{" + value + "}";
            if (value is Enum) return "##Enum#" + value.GetType().FullName + "," + value + "#";
            if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture) + "m";
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture) + "f";
            if (value is long) return ((long)value).ToString(CultureInfo.InvariantCulture) + "L";
            if (value is IFormattable && value.GetType().IsPrimitive) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            object key = ExpressionEvaluator.GetObjectKey(value);
            if (key != null && !ReferenceEquals(key, value)) return FormatValue(key);
            return "'" + value.ToString().Replace("'", "''") + "'";
        }
    }
}

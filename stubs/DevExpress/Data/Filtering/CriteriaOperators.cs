// Stand-in for DevExpress.Data.Filtering (criteria language objects): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Data.Filtering
{
    /// <summary>Base of every criteria node. Parse reads the criteria syntax, ToString writes it back.</summary>
    public abstract class CriteriaOperator
    {
        static readonly Dictionary<string, ICustomFunctionOperator> customFunctions =
            new Dictionary<string, ICustomFunctionOperator>(StringComparer.OrdinalIgnoreCase);

        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            return CriteriaParser.Parse(criteria, parameters);
        }

        public static CriteriaOperator TryParse(string criteria, params object[] parameters)
        {
            try { return Parse(criteria, parameters); }
            catch (CriteriaParserException) { return null; }
        }

        public static string ToString(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
        }

        public static bool Equals(CriteriaOperator left, CriteriaOperator right)
        {
            return ToString(left) == ToString(right);
        }

        public static CriteriaOperator And(params CriteriaOperator[] operands)
        {
            return GroupOperator.Combine(GroupOperatorType.And, operands);
        }

        public static CriteriaOperator Or(params CriteriaOperator[] operands)
        {
            return GroupOperator.Combine(GroupOperatorType.Or, operands);
        }

        public static void RegisterCustomFunction(ICustomFunctionOperator customFunction)
        {
            customFunctions[customFunction.Name] = customFunction;
        }

        public static bool UnregisterCustomFunction(string functionName)
        {
            return customFunctions.Remove(functionName);
        }

        public static ICustomFunctionOperator GetCustomFunction(string functionName)
        {
            ICustomFunctionOperator result;
            return functionName != null && customFunctions.TryGetValue(functionName, out result) ? result : null;
        }

        public override string ToString()
        {
            return CriteriaFormatter.Format(this);
        }

        /// <summary>
        /// Equality in this stub compares the printed text of two nodes of the same class, and
        /// GetHashCode hashes that text, while DevExpress compares the nodes part by part. So here
        /// an OperandValue holding a persistent object matches one holding that object's key,
        /// because FormatValue prints an object as its key.
        /// </summary>
        public override bool Equals(object obj)
        {
            CriteriaOperator other = obj as CriteriaOperator;
            return !ReferenceEquals(other, null) && other.GetType() == GetType() && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>A function the criteria language can call by name, e.g. CurrentUserVendorOrClientId().</summary>
    public interface ICustomFunctionOperator
    {
        string Name { get; }
        object Evaluate(params object[] operands);
        Type ResultType(params Type[] operands);
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public virtual object Value { get; set; }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    /// <summary>A named parameter such as ?DateStart; its Value is filled by the caller before evaluation.</summary>
    public class OperandParameter : OperandValue
    {
        public OperandParameter() { }
        public OperandParameter(string parameterName) { ParameterName = parameterName; }
        public OperandParameter(string parameterName, object value) : base(value) { ParameterName = parameterName; }
        public string ParameterName { get; set; }
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
    }

    public enum BinaryOperatorType
    {
        Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like,
        BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }

        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType type)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = type;
        }

        public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
            : this(new OperandProperty(propertyName), new OperandValue(value), type) { }

        public BinaryOperator(string propertyName, object value)
            : this(propertyName, value, BinaryOperatorType.Equal) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
    }

    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }

        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        public UnaryOperator(UnaryOperatorType operatorType, string propertyName)
            : this(operatorType, new OperandProperty(propertyName)) { }

        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
    }

    public class NotOperator : UnaryOperator
    {
        public NotOperator() : base(UnaryOperatorType.Not, (CriteriaOperator)null) { }
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    public class NullOperator : UnaryOperator
    {
        public NullOperator() : base(UnaryOperatorType.IsNull, (CriteriaOperator)null) { }
        public NullOperator(CriteriaOperator operand) : base(UnaryOperatorType.IsNull, operand) { }
        public NullOperator(string propertyName) : base(UnaryOperatorType.IsNull, propertyName) { }
    }

    public enum GroupOperatorType { And, Or }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() : this(GroupOperatorType.And) { }

        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }

        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
            : this(type, (IEnumerable<CriteriaOperator>)operands) { }

        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>();
            if (operands != null)
            {
                Operands.AddRange(operands.Where(o => !ReferenceEquals(o, null)));
            }
        }

        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }

        /// <summary>Joins the non-null operands; one operand is returned as is, none gives null.</summary>
        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            List<CriteriaOperator> list = (operands ?? new CriteriaOperator[0]).Where(o => !ReferenceEquals(o, null)).ToList();
            if (list.Count == 0) return null;
            if (list.Count == 1) return list[0];
            return new GroupOperator(type, list);
        }

        public static CriteriaOperator Combine(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            return Combine(type, new[] { left, right });
        }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() : this((CriteriaOperator)null, new CriteriaOperator[0]) { }

        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            Operands = new List<CriteriaOperator>(operands ?? new CriteriaOperator[0]);
        }

        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands)
            : this(leftOperand, (IEnumerable<CriteriaOperator>)operands) { }

        public InOperator(string propertyName, IEnumerable values)
            : this(new OperandProperty(propertyName), (values ?? new object[0]).Cast<object>().Select(v => (CriteriaOperator)new OperandValue(v))) { }

        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }

        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public BetweenOperator(string propertyName, object beginValue, object endValue)
            : this(new OperandProperty(propertyName), new OperandValue(beginValue), new OperandValue(endValue)) { }

        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
    }

    /// <summary>
    /// This stub lists only some of DevExpress's functions, and in another order. Names such as
    /// AddSeconds or DateDiffYear are missing, and the numeric values of the members differ from
    /// DevExpress's, so only the names carry over.
    /// </summary>
    public enum FunctionOperatorType
    {
        None, Custom, Iif, IsNull, IsNullOrEmpty, Concat, ToStr, Trim, Len, Substring, Upper, Lower,
        Contains, StartsWith, EndsWith, Replace, Abs, Round, Floor, Ceiling, ToInt, ToLong, ToDecimal, ToDouble, ToFloat,
        GetDate, GetYear, GetMonth, GetDay, GetHour, GetMinute, GetSecond, GetDayOfWeek, GetDayOfYear,
        AddDays, AddMonths, AddYears, AddHours, AddMinutes, DateDiffDay,
        Now, Today, UtcNow, LocalDateTimeToday, LocalDateTimeNow, LocalDateTimeYesterday, LocalDateTimeTomorrow,
        LocalDateTimeThisMonth, LocalDateTimeThisYear, LocalDateTimeLastWeek, LocalDateTimeThisWeek, LocalDateTimeNextWeek
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { Operands = new List<CriteriaOperator>(); }

        public FunctionOperator(FunctionOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands ?? new CriteriaOperator[0]);
        }

        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands)
            : this(type, (IEnumerable<CriteriaOperator>)operands) { }

        /// <summary>A custom function call: the first operand holds the function name.</summary>
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands)
            : this(FunctionOperatorType.Custom, new CriteriaOperator[] { new OperandValue(customFunctionName) }.Concat(operands ?? new CriteriaOperator[0])) { }

        public FunctionOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
    }

    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }

    /// <summary>An operation over a collection property: [Coll][condition], [Coll].Count(), [Coll].Sum([X]).</summary>
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }

        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        {
            CollectionProperty = collectionProperty;
            AggregatedExpression = aggregatedExpression;
            AggregateType = type;
            Condition = condition;
        }

        public AggregateOperand(string collectionProperty, Aggregate type, CriteriaOperator condition)
            : this(new OperandProperty(collectionProperty), null, type, condition) { }

        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
    }

    /// <summary>Display names of enums, so "##Enum#Job payment status,NotInvoiced#" finds its type.</summary>
    public static class EnumProcessingHelper
    {
        static readonly Dictionary<string, Type> registered = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterEnum(Type enumType)
        {
            RegisterEnum(enumType, enumType.FullName);
        }

        public static void RegisterEnum(Type enumType, string enumName)
        {
            registered[enumName] = enumType;
        }

        public static void RegisterEnum<T>()
        {
            RegisterEnum(typeof(T));
        }

        /// <summary>Finds an enum by its registered name or by its full type name in the loaded assemblies.</summary>
        public static Type GetEnumType(string enumName)
        {
            Type result;
            if (registered.TryGetValue(enumName, out result)) return result;
            result = Type.GetType(enumName, false);
            if (result != null) return result;
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                result = assembly.GetType(enumName, false);
                if (result != null) return result;
            }
            return null;
        }

        public static string GetEnumName(Type enumType)
        {
            foreach (KeyValuePair<string, Type> pair in registered)
            {
                if (pair.Value == enumType) return pair.Key;
            }
            return enumType.FullName;
        }
    }
}

// Stand-in for DevExpress.Data.Filtering criteria text: a small recursive-descent parser of the syntax NorneVio uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    /// <summary>
    /// Turns criteria text into a tree of CriteriaOperator objects and reports malformed text by
    /// throwing CriteriaParserException with a message that quotes the text. Parse returns null for
    /// null, empty or whitespace text; otherwise the constructor first tokenizes the whole string
    /// into a list that ends with an End token. The grammar methods then walk that list through the
    /// shared position field, one method per precedence level: Or, And, Not, comparison, additive,
    /// multiplicative, unary, then postfix and primary. Postfix handles dotted paths,
    /// [Coll][condition] and aggregate calls. Each bare ? takes the next value from the params
    /// array in order, and a value that is itself a CriteriaOperator is inserted as a subtree. Any
    /// token left over after the top-level Or expression makes Parse throw.
    /// </summary>
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }
}

namespace DevExpress.Data.Filtering.Helpers
{
    /// <summary>
    /// Reads criteria text: [Prop] and bare property paths, literals ('text', 12, 1.5m, true, null,
    /// #2020-01-31#, {guid}, ##Enum#Type,Value#), ? and ?Name parameters, = == &lt;&gt; != &gt; &gt;= &lt; &lt;=,
    /// + - * / %, And/&amp;&amp;, Or/||, Not/!, Is [Not] Null, [Not] In (...), Between(a, b), Like,
    /// functions Name(...), collections [Coll][condition] and [Coll].Count()/Sum(x)/Max(x)/Min(x)/Avg(x)/Exists().
    /// </summary>
    public class CriteriaParser
    {
        enum Kind { End, Property, Identifier, String, Number, Date, Guid, Enum, Parameter, Symbol }

        class Token
        {
            public Kind Kind;
            public string Text;
            public object Value;
        }

        readonly List<Token> tokens = new List<Token>();
        readonly object[] parameters;
        int position;
        int parameterIndex;

        CriteriaParser(string text, object[] parameters)
        {
            this.parameters = parameters ?? new object[0];
            Tokenize(text ?? string.Empty);
        }

        public static CriteriaOperator Parse(string text, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            CriteriaParser parser = new CriteriaParser(text, parameters);
            CriteriaOperator result = parser.ParseOr();
            if (parser.Current.Kind != Kind.End)
            {
                throw new CriteriaParserException("Unexpected '" + parser.Current.Text + "' in criteria: " + text);
            }
            return result;
        }

        #region tokenizer
        void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '[' && tokens.Count > 0 && (tokens[tokens.Count - 1].Kind == Kind.Property || (tokens[tokens.Count - 1].Kind == Kind.Identifier && !IsKeyword(tokens[tokens.Count - 1].Text))))
                {
                    // "[Coll][" : the second bracket opens a condition over the collection's items.
                    Add(Kind.Symbol, "[", null);
                    i++;
                    continue;
                }
                if (c == ']')
                {
                    Add(Kind.Symbol, "]", null);
                    i++;
                    continue;
                }
                if (c == '[')
                {
                    int end = s.IndexOf(']', i + 1);
                    if (end < 0) throw new CriteriaParserException("Missing ']' in criteria: " + s);
                    Add(Kind.Property, s.Substring(i + 1, end - i - 1).Trim(), null);
                    i = end + 1;
                    continue;
                }
                if (c == '\'')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= s.Length) throw new CriteriaParserException("Missing closing quote in criteria: " + s);
                        if (s[i] == '\'')
                        {
                            if (i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            i++;
                            break;
                        }
                        sb.Append(s[i++]);
                    }
                    Add(Kind.String, sb.ToString(), sb.ToString());
                    continue;
                }
                if (c == '#')
                {
                    if (s.Length > i + 6 && string.Compare(s, i, "##Enum#", 0, 7, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        int end = s.IndexOf('#', i + 7);
                        if (end < 0) throw new CriteriaParserException("Bad enum literal in criteria: " + s);
                        string body = s.Substring(i + 7, end - i - 7);
                        Add(Kind.Enum, body, ParseEnum(body));
                        i = end + 1;
                        continue;
                    }
                    int close = s.IndexOf('#', i + 1);
                    if (close < 0) throw new CriteriaParserException("Bad date literal in criteria: " + s);
                    string date = s.Substring(i + 1, close - i - 1);
                    Add(Kind.Date, date, ParseDate(date));
                    i = close + 1;
                    continue;
                }
                if (c == '{')
                {
                    int close = s.IndexOf('}', i + 1);
                    if (close < 0) throw new CriteriaParserException("Bad guid literal in criteria: " + s);
                    string g = s.Substring(i + 1, close - i - 1);
                    Add(Kind.Guid, g, new Guid(g));
                    i = close + 1;
                    continue;
                }
                if (c == '?')
                {
                    int start = ++i;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    Add(Kind.Parameter, s.Substring(start, i - start), null);
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    string number = s.Substring(start, i - start);
                    char suffix = i < s.Length ? char.ToLowerInvariant(s[i]) : '\0';
                    object value;
                    if (suffix == 'm') { value = decimal.Parse(number, CultureInfo.InvariantCulture); i++; }
                    else if (suffix == 'f') { value = float.Parse(number, CultureInfo.InvariantCulture); i++; }
                    else if (suffix == 'd' && !(i + 1 < s.Length && char.IsLetter(s[i + 1]))) { value = double.Parse(number, CultureInfo.InvariantCulture); i++; }
                    else if (suffix == 'l') { value = long.Parse(number, CultureInfo.InvariantCulture); i++; }
                    else if (number.Contains(".")) value = double.Parse(number, CultureInfo.InvariantCulture);
                    else
                    {
                        long l = long.Parse(number, CultureInfo.InvariantCulture);
                        value = l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                    }
                    Add(Kind.Number, number, value);
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    int start = i;
                    i++;
                    while (i < s.Length)
                    {
                        if (char.IsLetterOrDigit(s[i]) || s[i] == '_') { i++; continue; }
                        // A dot inside a bare name continues the path (User.Oid); a dot before a
                        // bracket or an aggregate call is left for the parser.
                        if (s[i] == '.' && i + 1 < s.Length && (char.IsLetter(s[i + 1]) || s[i + 1] == '_') && !IsAggregateCall(s, i + 1)) { i++; continue; }
                        break;
                    }
                    string name = s.Substring(start, i - start);
                    Add(Kind.Identifier, name, null);
                    continue;
                }
                string two = i + 1 < s.Length ? s.Substring(i, 2) : null;
                if (two == "==" || two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "&&" || two == "||")
                {
                    Add(Kind.Symbol, two, null);
                    i += 2;
                    continue;
                }
                if ("=<>!+-*/%(),.^~".IndexOf(c) >= 0)
                {
                    Add(Kind.Symbol, c.ToString(), null);
                    i++;
                    continue;
                }
                throw new CriteriaParserException("Unexpected character '" + c + "' in criteria: " + s);
            }
            Add(Kind.End, "<end>", null);
        }

        static readonly string[] keywords = { "And", "Or", "Not", "Is", "Null", "In", "Between", "Like", "True", "False" };

        static bool IsKeyword(string word)
        {
            return keywords.Any(k => string.Equals(k, word, StringComparison.OrdinalIgnoreCase));
        }

        static bool IsAggregateCall(string s, int start)
        {
            int end = start;
            while (end < s.Length && char.IsLetter(s[end])) end++;
            string word = s.Substring(start, end - start);
            while (end < s.Length && char.IsWhiteSpace(s[end])) end++;
            return end < s.Length && s[end] == '(' && AggregateOf(word) != null;
        }

        static Aggregate? AggregateOf(string word)
        {
            switch (word.ToLowerInvariant())
            {
                case "count": return Aggregate.Count;
                case "exists": return Aggregate.Exists;
                case "sum": return Aggregate.Sum;
                case "max": return Aggregate.Max;
                case "min": return Aggregate.Min;
                case "avg": return Aggregate.Avg;
                case "single": return Aggregate.Single;
                default: return null;
            }
        }

        static object ParseEnum(string body)
        {
            int comma = body.LastIndexOf(',');
            if (comma < 0) throw new CriteriaParserException("Bad enum literal: " + body);
            string typeName = body.Substring(0, comma).Trim();
            string valueName = body.Substring(comma + 1).Trim();
            Type type = EnumProcessingHelper.GetEnumType(typeName);
            if (type == null || !type.IsEnum) throw new CriteriaParserException("Unknown enum type: " + typeName);
            return Enum.Parse(type, valueName, true);
        }

        static object ParseDate(string text)
        {
            DateTime date;
            string[] formats = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff" };
            if (DateTime.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            TimeSpan span;
            if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out span)) return span;
            throw new CriteriaParserException("Bad date literal: " + text);
        }

        void Add(Kind kind, string text, object value)
        {
            tokens.Add(new Token { Kind = kind, Text = text, Value = value });
        }
        #endregion

        #region grammar
        Token Current => tokens[position];

        Token Peek(int offset)
        {
            int index = Math.Min(position + offset, tokens.Count - 1);
            return tokens[index];
        }

        bool IsSymbol(string symbol) => Current.Kind == Kind.Symbol && Current.Text == symbol;

        bool IsWord(string word) => IsWord(Current, word);

        static bool IsWord(Token token, string word) => token.Kind == Kind.Identifier && string.Equals(token.Text, word, StringComparison.OrdinalIgnoreCase);

        void Expect(string symbol)
        {
            if (!IsSymbol(symbol)) throw new CriteriaParserException("Expected '" + symbol + "' but found '" + Current.Text + "'");
            position++;
        }

        CriteriaOperator ParseOr()
        {
            CriteriaOperator left = ParseAnd();
            while (IsWord("Or") || IsSymbol("||"))
            {
                position++;
                left = Join(GroupOperatorType.Or, left, ParseAnd());
            }
            return left;
        }

        CriteriaOperator ParseAnd()
        {
            CriteriaOperator left = ParseNot();
            while (IsWord("And") || IsSymbol("&&"))
            {
                position++;
                left = Join(GroupOperatorType.And, left, ParseNot());
            }
            return left;
        }

        static CriteriaOperator Join(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            GroupOperator group = left as GroupOperator;
            if (group != null && group.OperatorType == type)
            {
                group.Operands.Add(right);
                return group;
            }
            return new GroupOperator(type, left, right);
        }

        CriteriaOperator ParseNot()
        {
            if (IsWord("Not") || IsSymbol("!"))
            {
                position++;
                return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            }
            return ParseComparison();
        }

        CriteriaOperator ParseComparison()
        {
            CriteriaOperator left = ParseAdditive();
            if (Current.Kind == Kind.Symbol)
            {
                BinaryOperatorType? type = null;
                switch (Current.Text)
                {
                    case "=": case "==": type = BinaryOperatorType.Equal; break;
                    case "<>": case "!=": type = BinaryOperatorType.NotEqual; break;
                    case ">": type = BinaryOperatorType.Greater; break;
                    case ">=": type = BinaryOperatorType.GreaterOrEqual; break;
                    case "<": type = BinaryOperatorType.Less; break;
                    case "<=": type = BinaryOperatorType.LessOrEqual; break;
                }
                if (type.HasValue)
                {
                    position++;
                    return new BinaryOperator(left, ParseAdditive(), type.Value);
                }
            }
            if (IsWord("Like"))
            {
                position++;
                return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like);
            }
            if (IsWord("Is"))
            {
                position++;
                bool not = false;
                if (IsWord("Not")) { not = true; position++; }
                if (!IsWord("Null")) throw new CriteriaParserException("Expected 'Null' after 'Is'");
                position++;
                CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                return not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
            }
            bool negate = false;
            if (IsWord("Not") && (IsWord(Peek(1), "In") || IsWord(Peek(1), "Between")))
            {
                negate = true;
                position++;
            }
            if (IsWord("In"))
            {
                position++;
                Expect("(");
                List<CriteriaOperator> values = new List<CriteriaOperator>();
                if (!IsSymbol(")"))
                {
                    values.Add(ParseOr());
                    while (IsSymbol(",")) { position++; values.Add(ParseOr()); }
                }
                Expect(")");
                CriteriaOperator result = new InOperator(left, values);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, result) : result;
            }
            if (IsWord("Between"))
            {
                position++;
                Expect("(");
                CriteriaOperator begin = ParseOr();
                Expect(",");
                CriteriaOperator end = ParseOr();
                Expect(")");
                CriteriaOperator result = new BetweenOperator(left, begin, end);
                return negate ? new UnaryOperator(UnaryOperatorType.Not, result) : result;
            }
            return left;
        }

        CriteriaOperator ParseAdditive()
        {
            CriteriaOperator left = ParseMultiplicative();
            while (IsSymbol("+") || IsSymbol("-"))
            {
                BinaryOperatorType type = Current.Text == "+" ? BinaryOperatorType.Plus : BinaryOperatorType.Minus;
                position++;
                left = new BinaryOperator(left, ParseMultiplicative(), type);
            }
            return left;
        }

        CriteriaOperator ParseMultiplicative()
        {
            CriteriaOperator left = ParseUnary();
            while (IsSymbol("*") || IsSymbol("/") || IsSymbol("%"))
            {
                BinaryOperatorType type = Current.Text == "*" ? BinaryOperatorType.Multiply : Current.Text == "/" ? BinaryOperatorType.Divide : BinaryOperatorType.Modulo;
                position++;
                left = new BinaryOperator(left, ParseUnary(), type);
            }
            return left;
        }

        CriteriaOperator ParseUnary()
        {
            if (IsSymbol("-")) { position++; return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary()); }
            if (IsSymbol("+")) { position++; return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary()); }
            if (IsSymbol("~")) { position++; return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary()); }
            return ParsePostfix(ParsePrimary());
        }

        CriteriaOperator ParsePostfix(CriteriaOperator operand)
        {
            while (true)
            {
                OperandProperty property = operand as OperandProperty;
                AggregateOperand aggregate = operand as AggregateOperand;
                if (property != null && IsSymbol("["))
                {
                    position++;
                    CriteriaOperator condition = IsSymbol("]") ? null : ParseOr();
                    Expect("]");
                    operand = new AggregateOperand(property, null, Aggregate.Exists, condition);
                    continue;
                }
                if (IsSymbol(".") && (property != null || aggregate != null))
                {
                    Token next = Peek(1);
                    if (property != null && next.Kind == Kind.Property)
                    {
                        position += 2;
                        operand = new OperandProperty(property.PropertyName + "." + next.Text);
                        continue;
                    }
                    if (next.Kind == Kind.Identifier)
                    {
                        Aggregate? type = AggregateOf(next.Text);
                        if (type.HasValue && Peek(2).Kind == Kind.Symbol && Peek(2).Text == "(")
                        {
                            position += 3;
                            CriteriaOperator expression = IsSymbol(")") ? null : ParseOr();
                            Expect(")");
                            if (aggregate != null)
                            {
                                aggregate.AggregateType = type.Value;
                                aggregate.AggregatedExpression = expression;
                            }
                            else
                            {
                                operand = new AggregateOperand(property, expression, type.Value, null);
                            }
                            continue;
                        }
                        if (property != null)
                        {
                            position += 2;
                            operand = new OperandProperty(property.PropertyName + "." + next.Text);
                            continue;
                        }
                    }
                }
                return operand;
            }
        }

        #endregion

        CriteriaOperator ParsePrimary()
        {
            Token token = Current;
            switch (token.Kind)
            {
                case Kind.Property:
                    position++;
                    return new OperandProperty(token.Text);
                case Kind.String:
                case Kind.Number:
                case Kind.Date:
                case Kind.Guid:
                case Kind.Enum:
                    position++;
                    return new OperandValue(token.Value);
                case Kind.Parameter:
                    position++;
                    if (token.Text.Length > 0) return new OperandParameter(token.Text);
                    if (parameterIndex >= parameters.Length) throw new CriteriaParserException("Not enough parameters for the criteria");
                    object value = parameters[parameterIndex++];
                    CriteriaOperator asCriteria = value as CriteriaOperator;
                    return asCriteria ?? new OperandValue(value);
                case Kind.Symbol:
                    if (token.Text == "(")
                    {
                        position++;
                        CriteriaOperator inner = ParseOr();
                        Expect(")");
                        return inner;
                    }
                    if (token.Text == "^")
                    {
                        position++;
                        return new OperandProperty("^");
                    }
                    break;
                case Kind.Identifier:
                    position++;
                    if (IsSymbol("(")) return ParseFunction(token.Text);
                    if (IsWord(token, "true")) return new OperandValue(true);
                    if (IsWord(token, "false")) return new OperandValue(false);
                    if (IsWord(token, "null")) return new OperandValue(null);
                    return new OperandProperty(token.Text);
            }
            throw new CriteriaParserException("Unexpected '" + token.Text + "' in criteria");
        }

        CriteriaOperator ParseFunction(string name)
        {
            Expect("(");
            List<CriteriaOperator> operands = new List<CriteriaOperator>();
            if (!IsSymbol(")"))
            {
                operands.Add(ParseOr());
                while (IsSymbol(",")) { position++; operands.Add(ParseOr()); }
            }
            Expect(")");
            FunctionOperatorType type;
            if (Enum.TryParse(name, true, out type) && type != FunctionOperatorType.None && type != FunctionOperatorType.Custom)
            {
                return new FunctionOperator(type, operands);
            }
            return new FunctionOperator(name, operands.ToArray());
        }
    }
}

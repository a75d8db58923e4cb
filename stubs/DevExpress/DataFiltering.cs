// Stand-in for the DevExpress data library: filter criteria (DevExpress.Data.Filtering), written and
// read in their text form ("[Name] Like '%a%' And [Checked] = True") and evaluated on the rows of a grid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering
{
	public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like }

	public enum GroupOperatorType { And, Or }

	public abstract class CriteriaOperator
	{
		public static CriteriaOperator And(CriteriaOperator left, CriteriaOperator right) { return new GroupOperator(GroupOperatorType.And, left, right); }

		public static CriteriaOperator Or(CriteriaOperator left, CriteriaOperator right) { return new GroupOperator(GroupOperatorType.Or, left, right); }

		/// <summary>The criteria of the text form; null for an empty text.</summary>
		public static CriteriaOperator Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return null;
			var parser = new Parser(text);
			// This stub parses only comparisons with =, <>, >, <, >=, <= or Like, joined by And,
			// Or and parentheses. A Not, an Is Null or a function such as Contains therefore
			// throws a FormatException here, while the DevExpress criteria parser accepts them.
			CriteriaOperator result = parser.Or();
			if (parser.More) throw new FormatException("Unexpected text in the criteria: " + text);
			return result;
		}

		/// <summary>The value of the criteria for a row whose properties the function reads.</summary>
		public abstract object Evaluate(Func<string, object> property);

		private sealed class Parser
		{
			private readonly List<string> tokens;
			private int position;

			public Parser(string text)
			{
				tokens = Regex.Matches(text, @"\[[^\]]*\]|'(?:[^']|'')*'|<>|>=|<=|[=<>()]|[^\s\[\]'=<>()]+").Cast<Match>().Select(m => m.Value).ToList();
			}

			public bool More { get { return position < tokens.Count; } }

			private bool Accept(string token)
			{
				if (!More || !string.Equals(tokens[position], token, StringComparison.OrdinalIgnoreCase)) return false;
				position++;
				return true;
			}

			public CriteriaOperator Or()
			{
				CriteriaOperator left = And();
				while (Accept("Or")) left = new GroupOperator(GroupOperatorType.Or, left, And());
				return left;
			}

			private CriteriaOperator And()
			{
				CriteriaOperator left = Primary();
				while (Accept("And")) left = new GroupOperator(GroupOperatorType.And, left, Primary());
				return left;
			}

			private CriteriaOperator Primary()
			{
				if (Accept("("))
				{
					CriteriaOperator inner = Or();
					if (!Accept(")")) throw new FormatException("A ')' is missing in the criteria.");
					return inner;
				}
				CriteriaOperator left = Operand();
				string op = More ? tokens[position++] : null;
				var types = new Dictionary<string, BinaryOperatorType>(StringComparer.OrdinalIgnoreCase)
				{
					{ "=", BinaryOperatorType.Equal }, { "<>", BinaryOperatorType.NotEqual }, { ">", BinaryOperatorType.Greater }, { "<", BinaryOperatorType.Less },
					{ ">=", BinaryOperatorType.GreaterOrEqual }, { "<=", BinaryOperatorType.LessOrEqual }, { "Like", BinaryOperatorType.Like }
				};
				if (op == null || !types.ContainsKey(op)) throw new FormatException("An operator is missing in the criteria.");
				return new BinaryOperator(left, Operand(), types[op]);
			}

			private CriteriaOperator Operand()
			{
				if (!More) throw new FormatException("A value is missing in the criteria.");
				string token = tokens[position++];
				if (token.StartsWith("[")) return new OperandProperty(token.Substring(1, token.Length - 2));
				if (token.StartsWith("'")) return new OperandValue(token.Substring(1, token.Length - 2).Replace("''", "'"));
				if (token.Equals("True", StringComparison.OrdinalIgnoreCase) || token.Equals("False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(bool.Parse(token));
				return new OperandValue(decimal.Parse(token, CultureInfo.InvariantCulture));
			}
		}
	}

	public class OperandProperty : CriteriaOperator
	{
		public OperandProperty(string propertyName) { PropertyName = propertyName; }

		public string PropertyName { get; private set; }

		public override object Evaluate(Func<string, object> property) { return property(PropertyName); }

		public override string ToString() { return "[" + PropertyName + "]"; }
	}

	public class OperandValue : CriteriaOperator
	{
		public OperandValue(object value) { Value = value; }

		public object Value { get; private set; }

		public override object Evaluate(Func<string, object> property) { return Value; }

		public override string ToString()
		{
			if (Value is string) return "'" + ((string)Value).Replace("'", "''") + "'";
			if (Value is bool) return (bool)Value ? "True" : "False";
			return Convert.ToString(Value, CultureInfo.InvariantCulture);
		}
	}

	public class BinaryOperator : CriteriaOperator
	{
		public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
			: this(new OperandProperty(propertyName), new OperandValue(value), type)
		{
		}

		public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type)
		{
			LeftOperand = left;
			RightOperand = right;
			OperatorType = type;
		}

		public CriteriaOperator LeftOperand { get; private set; }
		public CriteriaOperator RightOperand { get; private set; }
		public BinaryOperatorType OperatorType { get; private set; }

		/// <summary>Like takes % for any text and _ for one character, in any case; the others compare the values.</summary>
		public override object Evaluate(Func<string, object> property)
		{
			object left = LeftOperand.Evaluate(property), right = RightOperand.Evaluate(property);
			if (OperatorType == BinaryOperatorType.Like)
			{
				string pattern = "^" + Regex.Escape(Convert.ToString(right, CultureInfo.InvariantCulture) ?? string.Empty).Replace("%", ".*").Replace("_", ".") + "$";
				return Regex.IsMatch(Convert.ToString(left, CultureInfo.InvariantCulture) ?? string.Empty, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			}
			int order = Compare(left, right);
			switch (OperatorType)
			{
				case BinaryOperatorType.Equal: return order == 0;
				case BinaryOperatorType.NotEqual: return order != 0;
				case BinaryOperatorType.Greater: return order > 0;
				case BinaryOperatorType.Less: return order < 0;
				case BinaryOperatorType.GreaterOrEqual: return order >= 0;
				default: return order <= 0;
			}
		}

		private static int Compare(object left, object right)
		{
			if (left == null || right == null) return left == null && right == null ? 0 : left == null ? -1 : 1;
			if (left is bool || right is bool) return Convert.ToBoolean(left).CompareTo(Convert.ToBoolean(right));
			if (left is string || right is string) return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.CurrentCultureIgnoreCase);
			return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
		}

		public override string ToString()
		{
			string[] texts = { "=", "<>", ">", "<", "<=", ">=", "Like" };
			return LeftOperand + " " + texts[(int)OperatorType] + " " + RightOperand;
		}
	}

	public class GroupOperator : CriteriaOperator
	{
		public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
		{
			OperatorType = type;
			Operands = operands.Where(o => !ReferenceEquals(o, null)).ToList();
		}

		public GroupOperatorType OperatorType { get; private set; }
		public List<CriteriaOperator> Operands { get; private set; }

		public override object Evaluate(Func<string, object> property)
		{
			return OperatorType == GroupOperatorType.And ? Operands.All(o => Equals(o.Evaluate(property), true)) : Operands.Any(o => Equals(o.Evaluate(property), true));
		}

		public override string ToString()
		{
			return "(" + string.Join(OperatorType == GroupOperatorType.And ? " And " : " Or ", Operands) + ")";
		}
	}
}

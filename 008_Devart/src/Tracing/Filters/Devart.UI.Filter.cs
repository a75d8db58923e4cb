/*
 * Holds one row of a trace filter: operator, event, source column, comparator and pattern, each
 * set through a property. Validate checks these in a fixed order and reports the id and message of
 * the first field that fails. IsValid returns the outcome of the most recent Validate call, and is
 * false before any call.
 */
using Devart.SytaTor.SqlServer.Trace.Filter;
using Tracing.Columns;
using Tracing.Comparators;
using Tracing.Operators;

namespace Tracing.Filters
{
	internal class FilterPredicate
	{
		/// <summary>
		/// Reset to false at the start of every Validate call, so a failing call also clears an
		/// earlier success.
		/// </summary>
		private bool modelIsValid;

		public PredicateOperator Operator
		{
			get;
			set;
		}

		public Enums.EventItem Event
		{
			get;
			set;
		}

		public FilterColumn Source
		{
			get;
			set;
		}

		public FilterComparator Comparator
		{
			get;
			set;
		}

		public string Pattern
		{
			get;
			set;
		}

		public bool IsValid()
		{
			return modelIsValid;
		}

		public bool Validate(bool firstPredicate, out string id, out string message)
		{
			modelIsValid = false;
			// The first predicate may have no operator or only NOT. Every later predicate needs a
			// binary operator such as AND or OR NOT. ReferenceEquals with Empty runs before the
			// cast, so the cast is never applied to the Empty instance.
			if (firstPredicate)
			{
				if (Operator != null && !ReferenceEquals(Operator, PredicateOperator.Empty) && (PredicateOperatorName)Operator != PredicateOperatorName.Not)
				{
					id = "Operator";
					message = "Only NOT operator can be first.";
					return false;
				}
			}
			else if (Operator == null || ReferenceEquals(Operator, PredicateOperator.Empty) || (PredicateOperatorName)Operator == PredicateOperatorName.Not)
			{
				id = "Operator";
				message = "Operator can not be empty or NOT operator.";
				return false;
			}
			if (Event == null)
			{
				id = "Event";
				message = "Event must be specified.";
				return false;
			}
			if (Source == null)
			{
				id = "Source";
				message = "Source must be specified.";
				return false;
			}
			if (Comparator == null)
			{
				id = "Comparator";
				message = "Comparator must be specified.";
				return false;
			}
			// An empty string counts as a missing pattern, the same as null.
			if (string.IsNullOrEmpty(Pattern))
			{
				id = "Pattern";
				message = "Pattern must be specified.";
				return false;
			}
			id = null;
			message = null;
			modelIsValid = true;
			return true;
		}
	}
}

/*
 * Wraps a PredicateOperatorName value and maps it to and from its text form: NOT, AND, AND NOT, OR
 * and OR NOT. The shared Empty instance stands for no operator. It renders as an empty string, and
 * IsOperatorSet treats it like null. The public constructor rejects values outside the
 * enumeration.
 */
using System;
using Devart.SytaTor.SqlServer.Trace.Filter;

namespace Tracing.Operators
{
    internal class PredicateOperator
    {
        private readonly PredicateOperatorName op;

        /// <summary>
        /// Built by the private constructor, so op keeps the enumeration's default value. Callers
        /// must identify Empty by reference, not by its cast value.
        /// </summary>
        public static PredicateOperator Empty = new PredicateOperator();

        public PredicateOperator(PredicateOperatorName op)
        {
            ValidateOperator(op);
            this.op = op;
        }

        private PredicateOperator()
        {
        }

        public static explicit operator PredicateOperatorName(PredicateOperator model)
        {
            Devart.Guard.ArgumentNotNull(model, "model");

            return model.op;
        }

        private static void ValidateOperator(PredicateOperatorName op)
        {
            // Catches integers cast to the enumeration, e.g. (PredicateOperatorName)99, which
            // throws ArgumentException.
            if (!Enum.IsDefined(typeof(PredicateOperatorName), op))
                throw new ArgumentException("Specified operator doesn't exist in PredicateOperatorName enumeration.", "op");
        }

        public static bool IsOperatorSet(PredicateOperator model)
        {
            return model != null && !ReferenceEquals(model, Empty);
        }

        public override string ToString()
        {
            if (ReferenceEquals(this, Empty))
                return string.Empty;

            return FormatOperatorName(op);
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive, so "and" or "AND " throw
        /// InvalidOperationException. The accepted strings are the ones FormatOperatorName
        /// produces, so a formatted name parses back to the same value.
        /// </summary>
        public static PredicateOperatorName ParseOperatorName(string name)
        {
            Devart.Guard.ArgumentNotNullOrEmpty(name, "name");

            if (string.Equals(name, "NOT", StringComparison.Ordinal))
                return PredicateOperatorName.Not;
            if (string.Equals(name, "AND", StringComparison.Ordinal))
                return PredicateOperatorName.And;
            if (string.Equals(name, "AND NOT", StringComparison.Ordinal))
                return PredicateOperatorName.AndNot;
            if (string.Equals(name, "OR", StringComparison.Ordinal))
                return PredicateOperatorName.Or;
            if (string.Equals(name, "OR NOT", StringComparison.Ordinal))
                return PredicateOperatorName.OrNot;

            throw new InvalidOperationException(string.Format("The '{0}' is not recognized as an operator of predicate.", name));
        }

        private string FormatOperatorName(PredicateOperatorName op)
        {
            switch (op)
            {
                case PredicateOperatorName.Not:
                    return "NOT";
                case PredicateOperatorName.And:
                    return "AND";
                case PredicateOperatorName.AndNot:
                    return "AND NOT";
                case PredicateOperatorName.Or:
                    return "OR";
                case PredicateOperatorName.OrNot:
                    return "OR NOT";
                // Reached only for a value outside the five named members.
                default:
                    throw new InvalidOperationException("Unknown the name of operator.");
            }
        }
    }
}

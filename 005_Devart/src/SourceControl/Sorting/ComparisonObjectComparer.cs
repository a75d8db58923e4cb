/*
 * Orders comparison items first by object type, then by object name when the types tie. The type
 * comes from the source object, or from the destination when there is no source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Devart.SytaTor;
using ComparisonItems;

namespace SourceControl.Sorting
{
    internal class ComparisonObjectComparer : IComparer<ComparisonItem>
    {
        private readonly IList<string> _priorities;
        private readonly bool _isReversed;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ComparisonObjectComparer(IList<string> priorities, bool isReversed)
        {
            _priorities = priorities;
            _isReversed = isReversed;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Compare(ComparisonItem x, ComparisonItem y)
        {
            string xTypeName = x.Source() != null ? x.Source().ObjectType : x.Destination().ObjectType;
            string yTypeName = y.Source() != null ? y.Source().ObjectType : y.Destination().ObjectType;
            // Without a priority list, types are compared by their localized display names instead
            // of by raw type names.
            if (_priorities == null)
            {
                xTypeName = SytaTorUtils.GetStringResourceByType(xTypeName, false);
                yTypeName = SytaTorUtils.GetStringResourceByType(yTypeName, false);
            }

            // IndexOf gives -1 for a type that is not in the list, so unlisted types sort before
            // all listed ones. With priorities Table, View, a Table compares as 0 against 1 and
            // comes first.
            int result = _priorities != null
                ? _priorities.IndexOf(xTypeName).CompareTo(_priorities.IndexOf(yTypeName))
                : string.Compare(xTypeName, yTypeName, StringComparison.CurrentCultureIgnoreCase);

			// Names are compared only when the types tie, and _isReversed flips only this name
			// order, never the type order.
			if (result == 0) {
				string xObjectName = x.Source() != null ? x.Source().Name : x.Destination().Name;
                string yObjectName = y.Source() != null ? y.Source().Name : y.Destination().Name;
                result = string.Compare(xObjectName, yObjectName, StringComparison.CurrentCultureIgnoreCase);
				if (_isReversed) {
					result = -result;
				}
			}
			return result;
        }
    }
}

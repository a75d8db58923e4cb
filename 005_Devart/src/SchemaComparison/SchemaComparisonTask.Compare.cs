using System.Collections.Generic;
using System.Threading;
using Devart.SytaTor;

namespace SchemaComparison
{
    internal partial class SchemaComparisonTask
    {
        /// <summary>
        /// Compares the two lists through the comparison: each is grouped by object type, over the
        /// types the comparison supports (another type throws NotSupportedException).
        /// </summary>
        private Devart.SytaTor.Compare.IComparisonResult Compare(IList<IDbObject> sourceObjects, IList<IDbObject> targetObjects, CancellationToken cancellationToken)
        {
            var sourceMap = new Dictionary<string, IList<IDbObject>>();
            var targetMap = new Dictionary<string, IList<IDbObject>>();
            PrepareArgs(sourceObjects, targetObjects, sourceMap, targetMap, schemaComparison.SupportedObjectTypes);
            return schemaComparison.Compare(sourceMap, targetMap, cancellationToken);
        }
    }
}

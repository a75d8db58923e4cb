/*
 * Object batch pairing its input comparison items with a caller-supplied collection meant to
 * receive comparison results.
 */
using System.Collections.Generic;
using Devart.SytaTor.Compare;
using ComparisonItems;
using ObjectBatches;

namespace SchemaComparison
{
  class SchemaComparisonBatch : ObjectBatch
  {
    public ICollection<ISchemaComparisonObject> Result { get; private set; }

    public SchemaComparisonBatch(IEnumerable<ComparisonItem> objects, ICollection<ISchemaComparisonObject> result)
    {
      SetObjects(objects);
      Result = result;
    }
  }
}

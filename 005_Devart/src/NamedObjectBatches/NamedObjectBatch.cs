/*
 * Object batch that also carries a name, fixed at construction because its setter is private.
 */
using System.Collections.Generic;
using ComparisonItems;
using ObjectBatches;

namespace NamedObjectBatches
{
  class NamedObjectBatch : ObjectBatch
  {
    private string fBatchName;

    public NamedObjectBatch(IEnumerable<ComparisonItem> objects, string batchName)
    {
      SetObjects(objects);
      SetBatchName(batchName);
    }

    public string GetBatchName()
    {
      return fBatchName;
    }

    private void SetBatchName(string batchName)
    {
      fBatchName = batchName;
    }
  }
}

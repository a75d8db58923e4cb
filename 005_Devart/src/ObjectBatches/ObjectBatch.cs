/*
 * Cancellable operation holding a sequence of comparison items; only derived types can set it, and
 * it stays null until they do.
 */
using System.Collections.Generic;
using CancellableOperations;
using ComparisonItems;

namespace ObjectBatches
{
  abstract class ObjectBatch : CancellableOperation
  {
    private IEnumerable<ComparisonItem> fObjects;

    public IEnumerable<ComparisonItem> GetObjects()
    {
      return fObjects;
    }

    protected void SetObjects(IEnumerable<ComparisonItem> objects)
    {
      fObjects = objects;
    }

    protected ObjectBatch()
    {
    }
  }
}

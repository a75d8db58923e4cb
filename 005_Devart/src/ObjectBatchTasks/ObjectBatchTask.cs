/*
 * Concrete object batch that stores the given comparison items when constructed, adding nothing
 * else.
 */
using System.Collections.Generic;
using NDVQOVaRLfXpq7n78n;
using ObjectBatches;

namespace ObjectBatchTasks
{
    class ObjectBatchTask : ObjectBatch
    {
        public ObjectBatchTask(IEnumerable<ComparisonItem> objects)
        {
            SetObjects(objects);
        }
    }
}

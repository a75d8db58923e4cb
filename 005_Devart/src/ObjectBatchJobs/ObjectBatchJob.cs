/*
 * Concrete object batch that only stores the given comparison items at construction.
 */
using System.Collections.Generic;
using ComparisonItems;
using ObjectBatches;

namespace ObjectBatchJobs
{
    class ObjectBatchJob : ObjectBatch
    {
        public ObjectBatchJob(IEnumerable<ComparisonItem> objects)
        {
            SetObjects(objects);
        }
    }
}

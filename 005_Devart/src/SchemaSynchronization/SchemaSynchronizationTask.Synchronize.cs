using System.Threading;

namespace SchemaSynchronization
{
    internal partial class SchemaSynchronizationTask
    {
        /// <summary>
        /// Applies the comparison to its target as the comparison source says: the database (its
        /// scripts run) or a folder (the scripts written, whose files become the revision items of
        /// the source folder).
        /// </summary>
        private void HandleSourceType(CancellationToken cancellationToken)
        {
            InitializeSchemaSynchronization();
            HandleDependencyOptions();
            try
            {
                SetRevisionItems(ConvertDictionaryToVersionItemsList(schemaSynchronization.Synchronize(cancellationToken), cancellationToken));
            }
            finally
            {
                schemaSynchronization.Dispose();
            }
        }
    }
}

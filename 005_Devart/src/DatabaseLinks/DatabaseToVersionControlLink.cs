/*
 * Holds the settings that tie one named database connection to a version-control repository:
 * connection string, connection name, provider id, database name, repository info and development
 * workflow. A new link gets a fresh id and the Dedicated workflow, and Initialize then fills in
 * the connection fields. FindConnectionSupport finds the live connection by name through the
 * shell's data connection service. Provider uses that lookup lazily to fill in a provider id that
 * was never set, and GetAboutInfo renders the state as one diagnostic line.
 */
using System;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart;
using Devart.Shell;
namespace DatabaseLinks
{
    internal class DatabaseToVersionControlLink : IDatabaseToVersionControlLink, IAboutInfo
    {
        private string connectionString;
        private string connectionName;
        private Guid provider;
        private Guid id;
        private string database;
        private IRepositoryInfo repositoryInfo;
        private DatabaseDevelopmentModelType workflowType;
        public DatabaseToVersionControlLink()
            : base()
        {
            // Each link starts with its own identifier. The setter lets a stored id replace it,
            // and the options dialog in the controller saves options under this id.
            Id = Guid.NewGuid();
            WorkflowType = DatabaseDevelopmentModelType.Dedicated;
        }
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        /// <summary>
        /// Nothing is validated here. Passing Guid.Empty as the provider leaves it for Provider to
        /// resolve on first read.
        /// </summary>
        public void Initialize(string e, string i, Guid l)
        {
            connectionString = e;
            connectionName = i;
            provider = l;
        }
        public Devart.SytaTor.IDataConnectionSupport FindConnectionSupport()
        {
            // Both connection values are checked before the connection service is searched.
            Guard.ArgumentNotNullOrEmpty(ConnectionString, "ConnectionString");
            Guard.ArgumentNotNullOrEmpty(ConnectionName, "ConnectionName");

            // Matches on name alone, using C#'s ordinal, case-sensitive string inequality. The
            // first connection with that name wins, and null is returned when none matches.
            foreach (Devart.SytaTor.IDataConnection wi in ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>())
            {
                if (wi.Name != ConnectionName)
                    continue;
                return wi.ConnectionSupport;
            }
            return null;
        }
        public string ConnectionString
        {
            get
            {
                return connectionString;
            }
        }
        public string ConnectionName
        {
            get
            {
                return connectionName;
            }
        }
        public Guid Provider
        {
            get
            {
                // The lookup runs only while no provider is known and both connection values are
                // set. Its result is stored in the field, so later reads skip it. Example: after
                // Initialize(cs, "Dev", Guid.Empty), the first read queries the service and caches
                // that connection's Provider.
                if (provider == Guid.Empty && !string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty(ConnectionName))
                {
                    provider = FindConnectionSupport().Provider;
                }
                return provider;
            }
        }
        public string Database
        {
            get
            {
                return database;
            }
            set
            {
                database = value;
            }
        }
        public IRepositoryInfo RepositoryInfo
        {
            get
            {
                return repositoryInfo;
            }
            set
            {
                repositoryInfo = value;
            }
        }
        public DatabaseDevelopmentModelType WorkflowType
        {
            get
            {
                return workflowType;
            }
            set
            {
                workflowType = value;
            }
        }
        public string SourceFolderPath
        {
            get
            {
                // Reads through RepositoryInfo, so that property must be assigned before this is
                // used.
                return RepositoryInfo.LocalFolder;
            }
        }
        public string GetAboutInfo()
        {
            // Formats the provider field rather than the Provider property, so building this text
            // never triggers the connection lookup and shows an empty Guid if none was resolved.
            // InvariantCulture keeps the output the same on every locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Connection name: '{0}', Database: '{1}', WorkflowType: '{2}', Provider: '{3}', ID: '{4}'", connectionName, Database, WorkflowType, provider, Id);
        }
    }
}

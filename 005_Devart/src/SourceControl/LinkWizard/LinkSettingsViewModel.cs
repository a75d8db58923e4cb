/*
 * Holds the link wizard's choices (connection, database, repository and development model) and
 * raises PropertyChanged for each, so bound controls refresh. The settings start from an existing
 * link. GetLink builds a new link from them and gives the chosen working-folder repository a local
 * folder derived from the options' source folder root, the connection name and the database. The
 * two workflow flags are two views of one development model field, so setting one true turns the
 * other false.
 */
namespace SourceControl.LinkWizard
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using DatabaseLinks;
    using Devart.Shell;
    using Devart.Shell.Common.Utils;
    using Devart.SytaTor.SourceControl;
    using Devart.SytaTor.VersionControl;
    using Devart.SytaTor.VersionControl.ViewModels;

    /// <summary>
    /// What the link wizard links: the connection and database, the repository and the development
    /// model. The link it makes keeps the repository's working copy in a folder of its own under the
    /// source folder root of the options.
    /// </summary>
    internal class LinkSettingsViewModel : INotifyPropertyChanged
    {
        public const string DbEngineTypePropertyName = "DbEngineType";
        public const string ServerVersionPropertyName = "ServerVersion";
        private string connectionName;
        private string connectionString;
        private string database;
        private DatabaseDevelopmentModelType developmentModel;

        /// <summary>
        /// The development model is not read from the link. The field keeps its default until
        /// SetDevelopmentModelType or a workflow flag sets it.
        /// </summary>
        public LinkSettingsViewModel(DatabaseToVersionControlLink link)
        {
            connectionName = link.ConnectionName;
            connectionString = link.ConnectionString;
            database = link.Database;
            RepositoryManagerViewModel = new RepositoryManagerViewModel();
            // The repository is picked by == against the manager's list. When none matches,
            // FirstOrDefault selects null.
            if (link.RepositoryInfo != null)
                RepositoryManagerViewModel.RepositoryViewModel = RepositoryManagerViewModel.Repositories.FirstOrDefault(r => r.RepositoryInfo == link.RepositoryInfo);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public RepositoryManagerViewModel RepositoryManagerViewModel { get; private set; }

        public RepositoryViewModel RepositoryViewModel
        {
            get { return RepositoryManagerViewModel.RepositoryViewModel; }
        }

        public string ConnectionName
        {
            get { return connectionName; }
            set { Set(ref connectionName, value, "ConnectionName"); }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set
            {
                // The engine type and server version follow the connection string, so both are
                // announced on every set, even when Set found the value unchanged.
                Set(ref connectionString, value, "ConnectionString");
                OnPropertyChanged(DbEngineTypePropertyName);
                OnPropertyChanged(ServerVersionPropertyName);
            }
        }

        public string Database
        {
            get { return database; }
            set { Set(ref database, value, "Database"); }
        }

        public bool DedicatedWorkflow
        {
            get { return developmentModel == DatabaseDevelopmentModelType.Dedicated; }
            // Only true has an effect, as with a radio button pair; false leaves the model as it
            // is.
            set { if (value) SetDevelopmentModelType(DatabaseDevelopmentModelType.Dedicated); }
        }

        public bool SharedWorkflow
        {
            get { return developmentModel == DatabaseDevelopmentModelType.Shared; }
            set { if (value) SetDevelopmentModelType(DatabaseDevelopmentModelType.Shared); }
        }

        /// <summary>The kind of server of the connection (the SQL Server provider); null without a connection.</summary>
        public Guid? GetDbEngineType()
        {
            // Any non-empty string counts; the text itself is not examined.
            return string.IsNullOrEmpty(connectionString) ? (Guid?)null : Constants.SqlProviderId;
        }

        /// <summary>Sets the development model; null sets the dedicated one.</summary>
        public void SetDevelopmentModelType(DatabaseDevelopmentModelType? type)
        {
            developmentModel = type ?? DatabaseDevelopmentModelType.Dedicated;
            // Both flags are announced because one change flips both.
            OnPropertyChanged("DedicatedWorkflow");
            OnPropertyChanged("SharedWorkflow");
        }

        /// <summary>The local folder of the link's working copy.</summary>
        public string GetLocalFolder()
        {
            var options = (GlobalSourceControlOptions)ServiceManager.Options.GetOptionGroup("SourceControl");
            // Each name goes through FileUtils.ValidateDocumentName, with null treated as empty. A
            // root R, connection Dev and database Sales give R\Dev\Sales when the names need no
            // change.
            return Path.Combine(options.SourceFolderRoot, FolderName(ConnectionName), FolderName(Database));
        }

        public string SourceFolderPath
        {
            get { return GetLocalFolder(); }
        }

        /// <summary>A new link of the settings, with a copy of the chosen repository whose local folder is the link's.</summary>
        public DatabaseToVersionControlLink GetLink()
        {
            var link = new DatabaseToVersionControlLink();
            link.Initialize(ConnectionString, ConnectionName, Guid.Empty);
            link.Database = Database;
            link.WorkflowType = developmentModel;
            if (RepositoryViewModel != null)
            {
                // The cast throws for any repository that is not a working folder.
                var repository = (WorkingFolderRepositoryInfo)RepositoryViewModel.RepositoryInfo;
                // A new info is built so that the chosen repository's own LocalFolder is left as
                // it was.
                link.RepositoryInfo = new WorkingFolderRepositoryInfo { Name = repository.Name, RepositoryFolder = repository.RepositoryFolder, LocalFolder = GetLocalFolder() };
            }
            return link;
        }

        private static string FolderName(string name)
        {
            return FileUtils.ValidateDocumentName(name ?? string.Empty);
        }

        private void Set(ref string field, string value, string name)
        {
            // Uses ordinal comparison; an equal value raises no event.
            if (field == value)
                return;
            field = value;
            OnPropertyChanged(name);
        }

        private void OnPropertyChanged(string name)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}

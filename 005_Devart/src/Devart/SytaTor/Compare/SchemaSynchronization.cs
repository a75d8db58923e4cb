using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare
{
	/// <summary>A source or target of a comparison or synchronization.</summary>
	public interface IMetadataProvider
	{
		/// <summary>The database (name) the objects are in.</summary>
		string SchemaName { get; set; }
		void SetServerInformation(IServerInformation serverInformation);
	}

	/// <summary>Objects already read, by type.</summary>
	public interface IDbObjectsMetadataProvider : IMetadataProvider
	{
		IDictionary<string, IList<IDbObject>> Objects { get; set; }
	}

	/// <summary>A folder of scripts, one file for each object.</summary>
	public interface IScriptFolderMetadataProvider : IMetadataProvider
	{
		string FolderPath { get; set; }
	}

	/// <summary>A database of a connection.</summary>
	public interface IDatabaseMetadataProvider : IMetadataProvider
	{
		IDataConnectionSupport ConnectionSupport { get; set; }
	}

	/// <summary>The scripts of a revision of a repository.</summary>
	public interface ISourceControlMetadataProvider : IMetadataProvider
	{
		IRepositoryInfo RepositoryInfo { get; set; }
		string RevisionId { get; set; }
		string ServerVersion { get; set; }
		string Collation { get; set; }
	}

	/// <summary>Applies a comparison's included objects to a target.</summary>
	public interface IStorageSynchronization
	{
		void Initialize(IComparisonResult comparisonResult, IOptionGroup options, IDbObjectsMetadataProvider sourceProvider, IMetadataProvider targetProvider);
	}

	/// <summary>
	/// Applies the included objects of a comparison to its target (a folder of scripts or a database)
	/// by its strategy, with the objects the included ones depend on.
	/// </summary>
	public interface ISchemaSynchronization : IStorageSynchronization, IDisposable
	{
		ISchemaSynchronizationStrategy SynchronizationStrategy { get; set; }
		IDictionary<IDbObject, IList<DependencyInfo>> SourceDependencies { get; set; }
		IDictionary<IDbObject, IList<DependencyInfo>> TargetDependencies { get; set; }
		/// <summary>Finds the objects that included ones depend on and that are not included themselves.</summary>
		void UpdateAdditionalDependencies();
		ICollection<ISchemaComparisonObject> GetAdditionalDependencies();
		/// <summary>Applies the included objects; for a folder, the files written by path (1 added, 2 deleted, 3 modified).</summary>
		IDictionary<string, int> Synchronize(CancellationToken cancellationToken);
	}

	/// <summary>How the objects are applied to the target.</summary>
	public interface ISchemaSynchronizationStrategy
	{
		IDictionary<string, int> Synchronize(IList<IComparisonObject> objects, IMetadataProvider target, CancellationToken cancellationToken);
	}

	/// <summary>Something a comparison could not do, handed to its owner to ignore or stop.</summary>
	public class ComparisonErrorEventArgs : EventArgs
	{
		public ComparisonErrorEventArgs(ErrorCategory errorCategory, string errorMessage)
		{
			ErrorCategory = errorCategory;
			ErrorMessage = errorMessage;
		}

		public ErrorCategory ErrorCategory { get; private set; }
		public string ErrorMessage { get; private set; }
		public ErrorAction Action { get; set; }
		public bool Handled { get; set; }
	}

	internal class MetadataProvider : IDbObjectsMetadataProvider, IScriptFolderMetadataProvider, IDatabaseMetadataProvider, ISourceControlMetadataProvider
	{
		public string SchemaName { get; set; }
		public IServerInformation ServerInformation { get; private set; }
		public IDictionary<string, IList<IDbObject>> Objects { get; set; }
		public string FolderPath { get; set; }
		public IDataConnectionSupport ConnectionSupport { get; set; }
		public IRepositoryInfo RepositoryInfo { get; set; }
		public string RevisionId { get; set; }
		public string ServerVersion { get; set; }
		public string Collation { get; set; }

		public void SetServerInformation(IServerInformation serverInformation)
		{
			ServerInformation = serverInformation;
		}

		/// <summary>
		/// The objects of the provider: those it holds, those of its database, or of the scripts of
		/// its folder or of its revision of a repository (written to a folder of their own to be read).
		/// </summary>
		public IList<IDbObject> ReadObjects(IIocContainer container, CancellationToken token)
		{
			if (Objects != null)
				return Objects.Values.SelectMany(o => o).ToList();
			if (ConnectionSupport != null)
				return Read(container, container.Resolve<IDbObjectSourceConnection>("ServerSource", ConnectionSupport, SchemaName), "SourceControlServerMapper", ConnectionSupport.ServerInformation, token);
			if (RepositoryInfo == null)
				return ReadFolder(container, FolderPath, token);
			string folder = FileUtils.GenerateTempDirectoryPath();
			var manager = container.Resolve<IVersionControlClientManager>();
			IVersionControlClient client = manager.GetClient(RepositoryInfo);
			try
			{
				int revision = int.Parse(RevisionId, System.Globalization.CultureInfo.InvariantCulture);
				foreach (string path in client.GetHistory(null).Where(r => int.Parse(r.RevisionId, System.Globalization.CultureInfo.InvariantCulture) <= revision)
					.SelectMany(r => r.Items).Select(i => i.Path).Distinct(StringComparer.OrdinalIgnoreCase))
				{
					string text = client.GetFileText(path, RevisionId);
					if (text == null)
						continue;
					string file = Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllText(file, text);
				}
				return ReadFolder(container, folder, token);
			}
			finally
			{
				manager.ReleaseClient(client);
				FileUtils.DeleteTemporaryDirectory(folder);
			}
		}

		private IList<IDbObject> ReadFolder(IIocContainer container, string folder, CancellationToken token)
		{
			var source = container.Resolve<IDbObjectSourceConnection>("FolderSource", new DirectoryInfo(folder));
			// The scripts of a revision are in no database: they take the repository's name.
			source.DefaultOwners.Add(DbObjectType.Database, SchemaName ?? RepositoryInfo.Name);
			return Read(container, source, "FolderMapper", ServerInformation, token);
		}

		private static IList<IDbObject> Read(IIocContainer container, IDbObjectSourceConnection source, string mapper, IServerInformation serverInformation, CancellationToken token)
		{
			using (var repository = container.Resolve<IDbObjectRepository>(new RepositoryOptions(source) { MapperID = mapper }))
			{
				repository.Fill();
				token.ThrowIfCancellationRequested();
				return global::SourceControl.Comparison.ComparisonHelpers.GetDbObjects(repository, container, serverInformation);
			}
		}
	}

	internal sealed class SchemaSynchronization : ISchemaSynchronization
	{
		private IComparisonResult comparisonResult;
		private IMetadataProvider targetProvider;
		private readonly List<ISchemaComparisonObject> additionalDependencies = new List<ISchemaComparisonObject>();

		public ISchemaSynchronizationStrategy SynchronizationStrategy { get; set; }
		public IDictionary<IDbObject, IList<DependencyInfo>> SourceDependencies { get; set; }
		public IDictionary<IDbObject, IList<DependencyInfo>> TargetDependencies { get; set; }

		public void Initialize(IComparisonResult comparisonResult, IOptionGroup options, IDbObjectsMetadataProvider sourceProvider, IMetadataProvider targetProvider)
		{
			this.comparisonResult = comparisonResult;
			this.targetProvider = targetProvider;
		}

		public void UpdateAdditionalDependencies()
		{
			additionalDependencies.Clear();
			if (SourceDependencies == null)
				return;
			var included = comparisonResult.ComparisonObjects.Where(o => o.IncludeInScript && o.Source != null).ToList();
			foreach (IComparisonObject item in included)
			{
				IList<DependencyInfo> dependencies = SourceDependencies.Where(p => SchemaComparison.SameName(p.Key, item.Source)).Select(p => p.Value).FirstOrDefault();
				if (dependencies == null)
					continue;
				foreach (DependencyInfo dependency in dependencies)
				{
					var other = comparisonResult.ComparisonObjects.OfType<ISchemaComparisonObject>().FirstOrDefault(o => !o.IncludeInScript && o.State != ComparisonState.Equal
						&& SchemaComparison.SameName(o.Source ?? o.Target, dependency.DependsOn));
					if (other != null && !additionalDependencies.Contains(other))
						additionalDependencies.Add(other);
				}
			}
		}

		public ICollection<ISchemaComparisonObject> GetAdditionalDependencies()
		{
			return additionalDependencies;
		}

		public IDictionary<string, int> Synchronize(CancellationToken cancellationToken)
		{
			var objects = comparisonResult.ComparisonObjects
				.Where(o => o.State != ComparisonState.Equal && (o.IncludeInScript || (o is ISchemaComparisonObject && ((ISchemaComparisonObject)o).IncludedAsDependency))).ToList();
			return SynchronizationStrategy.Synchronize(objects, targetProvider, cancellationToken);
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Writes the scripts of the objects into the folder: a new object into
	/// "Type/schema.name.sql", a changed one over its file, a removed one's file is deleted.
	/// </summary>
	internal sealed class ScriptFolderSynchronizationStrategy : ISchemaSynchronizationStrategy
	{
		public IDictionary<string, int> Synchronize(IList<IComparisonObject> objects, IMetadataProvider target, CancellationToken cancellationToken)
		{
			string folder = ((IScriptFolderMetadataProvider)target).FolderPath;
			IVersionControlPath paths = VersionControlFactory.CreatePath(null, folder);
			var files = new Dictionary<string, int>();
			foreach (IComparisonObject item in objects)
			{
				cancellationToken.ThrowIfCancellationRequested();
				string file = item.Target is ScriptDbObject ? ((ScriptDbObject)item.Target).File : Path.Combine(folder, FileName(item.Source ?? item.Target));
				if (item.Source == null)
				{
					File.Delete(file);
					files[paths.TranslatePath(file, RepositoryPathType.Repository)] = 2;
					continue;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				bool exists = File.Exists(file);
				File.WriteAllText(file, item.Source.GetDdlText(null));
				files[paths.TranslatePath(file, RepositoryPathType.Repository)] = exists ? 3 : 1;
			}
			return files;
		}

		internal static string FileName(IDbObject dbObject)
		{
			string name = dbObject.SchemaName == null ? dbObject.Name : dbObject.SchemaName + "." + dbObject.Name;
			return Path.Combine(dbObject.ObjectType, FileUtils.ValidateDocumentName(name) + ".sql");
		}
	}

	/// <summary>
	/// Runs the scripts on the database: a removed object is dropped, a changed one dropped and
	/// created again from its script, a new one created.
	/// </summary>
	internal sealed class DirectSynchronizationStrategy : ISchemaSynchronizationStrategy
	{
		public IDictionary<string, int> Synchronize(IList<IComparisonObject> objects, IMetadataProvider target, CancellationToken cancellationToken)
		{
			var database = (IDatabaseMetadataProvider)target;
			var order = SchemaComparison.ObjectTypes.ToList();
			foreach (IComparisonObject item in objects.Where(o => o.Target != null).OrderByDescending(o => order.IndexOf(o.Target.ObjectType)))
			{
				cancellationToken.ThrowIfCancellationRequested();
				((DbObject)item.Target).Drop();
			}
			foreach (IComparisonObject item in objects.Where(o => o.Source != null).OrderBy(o => order.IndexOf(o.Source.ObjectType)))
			{
				cancellationToken.ThrowIfCancellationRequested();
				IDbConnection connection = database.ConnectionSupport.LockIDbConnection(database.SchemaName);
				try
				{
					IDbScript script = database.ConnectionSupport.CreateScript(item.Source.GetDdlText(null));
					script.Connection = connection;
					script.Execute();
				}
				finally
				{
					database.ConnectionSupport.UnlockIDbConnection(connection);
				}
			}
			return new Dictionary<string, int>();
		}
	}

	/// <summary>Registers the comparison, the synchronization with its two strategies and the providers.</summary>
	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<SchemaComparison, ISchemaComparison>();
			builder.Register<SchemaSynchronization, ISchemaSynchronization>();
			builder.Register<DirectSynchronizationStrategy, ISchemaSynchronizationStrategy>("DirectSynchronizationStrategy");
			builder.Register<ScriptFolderSynchronizationStrategy, ISchemaSynchronizationStrategy>("ScriptFolderSynchronizationStrategy");
			builder.Register<MetadataProvider, IDbObjectsMetadataProvider>();
			builder.Register<MetadataProvider, IScriptFolderMetadataProvider>();
			builder.Register<MetadataProvider, IDatabaseMetadataProvider>();
			builder.Register<MetadataProvider, ISourceControlMetadataProvider>();
			builder.Register<ComparisonDocumentFactory, IDocumentFactory>();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Devart.Shell;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.Repository.Describe;

namespace Devart.SytaTor
{
	/// <summary>
	/// The models of the objects of one source (a server, a folder of scripts), read by the mapper
	/// that the options name: the root objects when filled, the members of a model when they are
	/// first asked for (or at once, by a mapper that reads the whole source).
	/// </summary>
	public interface IDbObjectRepository : IDisposable
	{
		Task FillAsync();
		/// <summary>Reads the root objects again, here; an error goes to the options' error target when they have one.</summary>
		void Fill();
		/// <summary>The model (at any depth) whose UID is the one given, or null.</summary>
		IDbObjectModel GetObject(string uid);
		/// <summary>Reads the members of the model again.</summary>
		Task<IUpdateResult> UpdateAsync(IDbObjectModel model);
		IList<IDbObjectModel> GetRootObjects(DbObjectType type);
		/// <summary>The members of the type of the object named, read when not read yet; empty when there's no such object.</summary>
		Task<IList<IDbObjectModel>> GetMembersAsync(IDbObjectReference reference, DbObjectType type);
		/// <summary>Reads the content that each info asks for into its model.</summary>
		Task LoadUpAsync(IList<ModelLoadUpInfo> infos);
	}

	/// <summary>Where a repository reads its objects from.</summary>
	public interface IDbObjectSourceConnection
	{
		ILocation Location { get; }
		/// <summary>The names taken for a missing owner: the database, the schema of unqualified names.</summary>
		IDictionary<DbObjectType, string> DefaultOwners { get; }
		/// <summary>The server the models are read for (its collation).</summary>
		ServerModel InitialServer { get; set; }
	}

	/// <summary>A database of a server, through a connection.</summary>
	public sealed class ServerSourceConnection : IDbObjectSourceConnection
	{
		public ServerSourceConnection(IDataConnectionSupport connection, string database)
		{
			Location = new ServerLocation(connection.ConnectionString, connection);
			Database = database;
		}

		public ILocation Location { get; private set; }
		public string Database { get; private set; }
		public IDictionary<DbObjectType, string> DefaultOwners { get; } = new Dictionary<DbObjectType, string>();
		public ServerModel InitialServer { get; set; }
	}

	public class RepositoryOptions
	{
		public RepositoryOptions(IDbObjectSourceConnection sourceConnection)
		{
			SourceConnection = sourceConnection;
		}

		public IDbObjectSourceConnection SourceConnection { get; private set; }
		/// <summary>The name under which the mapper that reads the objects is registered.</summary>
		public string MapperID { get; set; }
		/// <summary>Held only: the models carry no dependencies.</summary>
		public bool DetectDependencies { get; set; }
		/// <summary>Where Fill reports an error instead of throwing it, when set.</summary>
		public IErrorTarget ErrorTarget { get; set; }
		/// <summary>Whose cancellation stops Fill.</summary>
		public IProgressTarget ProgressTarget { get; set; }
	}

	/// <summary>An update of a repository, done.</summary>
	public interface IUpdateResult
	{
	}

	public enum ModelContentType
	{
		Detailed
	}

	public class ModelLoadUpCriteria
	{
		public ModelContentType ContentType { get; set; }
		public byte Content { get; set; }
	}

	/// <summary>The content to read for a model.</summary>
	public class ModelLoadUpInfo : List<ModelLoadUpCriteria>
	{
		public ModelLoadUpInfo(IDbObjectModel model)
		{
			Model = model;
		}

		public IDbObjectModel Model { get; private set; }
	}

	/// <summary>A reading of a repository failed; the inner exception tells why.</summary>
	public class RepositoryException : Exception
	{
		public RepositoryException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>How a change made through a repository went.</summary>
	public class RepositoryResult
	{
		public RepositoryResult(bool isError, string errorText, Exception exception)
		{
			IsError = isError;
			ErrorText = errorText;
			Exception = exception;
		}

		public bool IsError { get; private set; }
		public string ErrorText { get; private set; }
		public Exception Exception { get; private set; }
	}

	public class RepositoryResult<T> : RepositoryResult
	{
		public RepositoryResult(T value, RepositoryResult result)
			: base(result.IsError, result.ErrorText, result.Exception)
		{
			Value = value;
		}

		public T Value { get; private set; }
	}

	/// <summary>Makes the id of a model from its type and names.</summary>
	public interface IDbObjectUIDGenerator
	{
		string Generate(IDbObjectModel model, object context);
	}

	internal sealed class DbObjectRepository : IDbObjectRepository, IDisposable
	{
		private readonly IDbObjectMapper mapper;
		private readonly DbObjectModel server;
		private readonly RepositoryOptions options;

		public DbObjectRepository(RepositoryOptions options, IIocContainer container)
		{
			this.options = options;
			mapper = container.Resolve<IDbObjectMapper>(options.MapperID, container, options.SourceConnection);
			server = new DbObjectModel(DbObjectType.Server, options.SourceConnection.Location) { Name = string.Empty };
			server.Members.AddLoadUpType(DbObjectType.Database);
		}

		public Task FillAsync()
		{
			return Task.Run(() => Fetch(server, DbObjectType.Database));
		}

		public void Fill()
		{
			try
			{
				Fetch(server, DbObjectType.Database);
				if (options.ProgressTarget != null)
					options.ProgressTarget.CancellationToken.ThrowIfCancellationRequested();
			}
			catch (RepositoryException e)
			{
				if (options.ErrorTarget == null)
					throw;
				options.ErrorTarget.OnError(e.InnerException);
			}
		}

		public IDbObjectModel GetObject(string uid)
		{
			return Flatten(server).FirstOrDefault(m => string.Equals(m.UID, uid, StringComparison.OrdinalIgnoreCase));
		}

		private static IEnumerable<IDbObjectModel> Flatten(IDbObjectModel model)
		{
			return new[] { model }.Concat(model.Members.GetMembers().SelectMany(Flatten));
		}

		public Task<IUpdateResult> UpdateAsync(IDbObjectModel model)
		{
			return Task.Run(() =>
			{
				Fetch(model, model.Type == DbObjectType.Server ? DbObjectType.Database : model.Type == DbObjectType.Database ? DbObjectType.Schema : DbObjectType.Procedure);
				return (IUpdateResult)new UpdateResult();
			});
		}

		public IList<IDbObjectModel> GetRootObjects(DbObjectType type)
		{
			return type == DbObjectType.Server ? new List<IDbObjectModel> { server } : server.Members.GetMembersOfType(type);
		}

		public Task<IList<IDbObjectModel>> GetMembersAsync(IDbObjectReference reference, DbObjectType type)
		{
			return Task.Run(() =>
			{
				IDbObjectModel model = Find(reference);
				if (model == null)
					return (IList<IDbObjectModel>)new List<IDbObjectModel>();
				if (model.Members.IsLoadUpType(type))
					Fetch(model, type);
				return model.Members.GetMembersOfType(type);
			});
		}

		public Task LoadUpAsync(IList<ModelLoadUpInfo> infos)
		{
			return Task.Run(() =>
			{
				foreach (ModelLoadUpInfo info in infos)
					Fetch(info.Model, null);
			});
		}

		/// <summary>Reads the members of the type (none: the model's own content) of the model through the mapper.</summary>
		private void Fetch(IDbObjectModel model, DbObjectType? type)
		{
			if (type.HasValue)
				model.Members.Clear(type.Value);
			try
			{
				mapper.Fetch(model, Add);
			}
			catch (Exception e)
			{
				throw new RepositoryException(e.Message, e);
			}
		}

		/// <summary>Puts a model that a reader read among the members of the model its parent names.</summary>
		private void Add(IDbObjectModel model)
		{
			IDbObjectModel parent = Find(model.Parent);
			if (parent == null)
				return;
			model.Parent.Object = parent;
			parent.Members.Add(model);
		}

		private IDbObjectModel Find(IDbObjectReference reference)
		{
			if (reference == null)
				return null;
			if (reference.Object != null)
				return reference.Object;
			if (reference.Type == DbObjectType.Server)
				return server;
			IDbObjectModel parent = reference.Type == DbObjectType.Database ? server : Find(reference.Parent);
			return parent == null ? null : parent.Members.GetMembersOfType(reference.Type).FirstOrDefault(m => m.Name == reference.Name);
		}

		public void Dispose()
		{
		}

		private sealed class UpdateResult : IUpdateResult
		{
		}
	}

	/// <summary>Ids of models: the type and the names from the server down, e.g. "Procedure|Shop|dbo|Run".</summary>
	internal sealed class DbObjectUIDGenerator : IDbObjectUIDGenerator
	{
		public string Generate(IDbObjectModel model, object context)
		{
			var names = new List<string> { model.Name };
			for (IDbObjectReference parent = model.Parent; parent != null && parent.Type != DbObjectType.Server; parent = parent.Parent)
				names.Insert(0, parent.Name);
			return model.Type + "|" + string.Join("|", names);
		}
	}

	internal class RepositoryIocRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<DbObjectRepository, IDbObjectRepository>();
			builder.Register<ServerSourceConnection, IDbObjectSourceConnection>("ServerSource");
			builder.RegisterSingletone<DbObjectUIDGenerator, IDbObjectUIDGenerator>();
			builder.RegisterSingletone<DbObjectTransformer, IDbObjectTransformer>();
		}
	}
}

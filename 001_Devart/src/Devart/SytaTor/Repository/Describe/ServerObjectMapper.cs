using System;
using System.Collections.Generic;
using System.Data;
using Devart.Shell;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor.Repository.Describe
{
	/// <summary>Reads the members (or the content) of a model for a repository.</summary>
	public interface IDbObjectMapper
	{
		/// <summary>Reads for the parent model, handing each model read to add.</summary>
		void Fetch(IDbObjectModel parent, Action<IDbObjectModel> add);
	}

	/// <summary>One query that reads models of one kind.</summary>
	public interface IServerReader
	{
		IServerReaderContext Context { get; set; }
		string Name { get; }
		IList<string> DependsOn { get; }
		/// <summary>The query, run in the database named.</summary>
		string GetQuery(string databaseName);
		/// <summary>Reads the current row.</summary>
		void Read(IDataReader reader);
		void BeforeFetch();
		void AfterFetch();
	}

	/// <summary>One reading for a parent model: the readers to run and the models they read.</summary>
	public interface IServerReaderContext
	{
		IDbObjectModel Parent { get; }
		void AddReader(IServerReader reader);
		void AddModel(IDbObjectModel model);
	}

	/// <summary>Chooses the readers of a reading by its parent.</summary>
	public interface IServerReaderProvider
	{
		void FillReaders(IServerReaderContext context);
	}

	/// <summary>
	/// Reads models from a server: the reader provider registered under ReaderProviderId gives the
	/// readers for a parent, and each runs its query in the parent's database (the source's for a
	/// server).
	/// </summary>
	public abstract class ServerObjectMapper : IDbObjectMapper
	{
		private readonly IIocContainer container;
		private readonly ServerSourceConnection connection;

		protected ServerObjectMapper(IIocContainer container, IDbObjectSourceConnection connection)
		{
			this.container = container;
			this.connection = (ServerSourceConnection)connection;
		}

		protected abstract string ReaderProviderId { get; }

		public void Fetch(IDbObjectModel parent, Action<IDbObjectModel> add)
		{
			var context = new ServerReaderContext(parent, add);
			container.Resolve<IServerReaderProvider>(ReaderProviderId).FillReaders(context);
			IDataConnectionSupport support = ((IServerLocation)connection.Location).Connection;
			string database = parent.GetDatabaseName() ?? connection.Database;
			foreach (IServerReader reader in context.Readers)
			{
				reader.Context = context;
				reader.BeforeFetch();
				support.Open();
				IDbConnection dbConnection = support.LockIDbConnection(database);
				try
				{
					using (IDbCommand command = dbConnection.CreateCommand())
					{
						command.CommandText = reader.GetQuery(database);
						using (IDataReader dataReader = command.ExecuteReader())
							while (dataReader.Read())
								reader.Read(dataReader);
					}
				}
				finally
				{
					support.UnlockIDbConnection(dbConnection);
				}
				reader.AfterFetch();
			}
		}

		private sealed class ServerReaderContext : IServerReaderContext
		{
			private readonly Action<IDbObjectModel> add;

			public ServerReaderContext(IDbObjectModel parent, Action<IDbObjectModel> add)
			{
				Parent = parent;
				this.add = add;
			}

			public IDbObjectModel Parent { get; private set; }
			public List<IServerReader> Readers { get; } = new List<IServerReader>();

			public void AddReader(IServerReader reader)
			{
				Readers.Add(reader);
			}

			public void AddModel(IDbObjectModel model)
			{
				add(model);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Devart.Shell;
using Devart.Shell.LanguageService;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SourceControl;

namespace Devart.SytaTor
{
	/// <summary>A document that works on connections.</summary>
	public interface IDataConnectionUser
	{
		IList<IDataConnection> UsedConnections { get; }
	}

	/// <summary>A category of connections (e.g. production, development).</summary>
	public interface ICategory
	{
		string Name { get; }
	}

	/// <summary>The categories of connections, by id.</summary>
	public interface ICategoryProvider
	{
		ICategory GetCategory(Guid id);
	}

	/// <summary>The database explorer: it shows the objects of the connections in trees.</summary>
	public interface IDbExplorerManager
	{
		void RefreshNodes(IDataConnectionSupport connectionSupport, IEnumerable<IDbObject> dbObjects);
	}

	/// <summary>An object that is to be made exists already.</summary>
	[Serializable]
	public class ObjectAlreadyExistsException : Exception
	{
		public ObjectAlreadyExistsException(string message)
			: base(message)
		{
		}
	}

	/// <summary>The language of the scripts of a provider's objects.</summary>
	public interface IDbLanguageService : ILanguageService
	{
	}

	/// <summary>T-SQL, the language of SQL Server's scripts.</summary>
	internal sealed class SqlLanguageService : IDbLanguageService
	{
		public Guid Id
		{
			get { return Constants.SqlProviderId; }
		}
	}

	internal class LanguageServiceRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<SqlLanguageService, IDbLanguageService>();
		}
	}

	public static partial class SytaTorUtils
	{
		/// <summary>The display name of an object type.</summary>
		public static string GetStringResourceByType(string objectType)
		{
			return GetStringResourceByType(objectType, false);
		}

		/// <summary>The connection for an error report: its name, server version and connection string (without the password).</summary>
		public static string GetConnectionAboutInfo(IDataConnectionSupport connectionSupport)
		{
			if (connectionSupport == null)
				return "Connection: none";
			IDataConnection connection = connectionSupport.DataConnection;
			return string.Format(CultureInfo.InvariantCulture, "Connection: '{0}', Server version: '{1}', Connection string: '{2}'",
				connection == null ? null : connection.Name, connectionSupport.IsOpen ? connectionSupport.ServerVersion : null, connection == null ? null : connection.DisplayConnectionString);
		}
	}

	internal static partial class PopupProviderUtils
	{
		/// <summary>The link of the database to source control, or null; the current connection's database when none is given (a command of the main menu).</summary>
		public static IDatabaseToVersionControlLink GetLinkToVersionControl(IDatabase database)
		{
			IDataConnectionSupport connectionSupport;
			string name;
			if (database != null)
			{
				connectionSupport = database.ConnectionSupport;
				name = database.Name;
			}
			else
			{
				IDataConnection connection = SytaTorUtils.GetCurrentConnection(false);
				if (connection == null)
					return null;
				connectionSupport = connection.ConnectionSupport;
				name = connectionSupport.Database;
			}
			return FindLink(connectionSupport, name);
		}

		/// <summary>The link of the database the object is in, or null.</summary>
		public static IDatabaseToVersionControlLink GetLinkToVersionControl(IDbObject dbObject)
		{
			var value = dbObject as DbObject;
			return value == null ? null : FindLink(dbObject.ConnectionSupport, value.DatabaseName);
		}

		/// <summary>The link of the database of the objects (the first one's).</summary>
		public static IDatabaseToVersionControlLink GetLinkToVersionControl(List<IDbObject> dbObjects)
		{
			return dbObjects == null || dbObjects.Count == 0 ? null : GetLinkToVersionControl(dbObjects[0]);
		}

		private static IDatabaseToVersionControlLink FindLink(IDataConnectionSupport connectionSupport, string database)
		{
			if (connectionSupport == null)
				return null;
			string connectionName = connectionSupport.DataConnection == null ? null : connectionSupport.DataConnection.Name;
			return ServiceManager.Container.Resolve<ISourceControlService>().Links.FirstOrDefault(l =>
				string.Equals(l.Database, database, StringComparison.OrdinalIgnoreCase)
				&& (l.ConnectionName == connectionName || connectionSupport.LoginEquivalentTo(l.ConnectionString)));
		}
	}
}

namespace Devart.SytaTor.UI
{
	public static partial class UiUtils
	{
		/// <summary>The image of a connection category. The art is missing: a blank placeholder.</summary>
		public static Image GetCategoryImage(Guid categoryId)
		{
			return new Bitmap(16, 16);
		}
	}
}

namespace SourceControl.Errors
{
	using System.Threading;
	using Devart.SytaTor;

	/// <summary>
	/// Counts the errors of reading objects and reports each to its error provider; a load that had
	/// errors is then cancelled by its task.
	/// </summary>
	internal class ErrorTracker : IErrorTarget
	{
		private IErrorProvider errorProvider;
		private CancellationToken token;
		private int errors;

		public void SetErrorContext(IErrorProvider provider)
		{
			errorProvider = provider;
		}

		public void SetToken(CancellationToken value)
		{
			token = value;
		}

		public void ResetErrors()
		{
			errors = 0;
		}

		public bool HasErrors()
		{
			return errors > 0;
		}

		public void OnError(Exception error)
		{
			if (token.IsCancellationRequested)
				return;
			Interlocked.Increment(ref errors);
			if (errorProvider != null)
				errorProvider.AddError(ErrorCategory.Error, error.Message, null, TextSpan.Empty);
		}
	}
}

namespace SourceControlUi
{
	using Devart.SytaTor;

	/// <summary>Follows the connection of a link: its category, which the document shows.</summary>
	internal class LinkTracker
	{
		private readonly IDocument owner;
		private IDataConnection connection;

		public LinkTracker(IDocument owner)
		{
			this.owner = owner;
		}

		public event EventHandler<EventArgs<Guid>> CategoryIdChanged;

		public IDataConnection Connection
		{
			get { return connection; }
		}

		public void SetConnection(IDataConnection value)
		{
			Guid old = connection == null ? Guid.Empty : connection.CategoryId;
			connection = value;
			Guid category = value == null ? Guid.Empty : value.CategoryId;
			if (category != old && CategoryIdChanged != null)
				CategoryIdChanged(owner, new EventArgs<Guid>(category));
		}
	}
}

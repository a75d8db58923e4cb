using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor
{
	/// <summary>An object another one depends on.</summary>
	public class DependencyInfo
	{
		public DependencyInfo(IDbObject dependsOn)
		{
			DependsOn = dependsOn;
		}

		public IDbObject DependsOn { get; private set; }
	}

	/// <summary>What a job does with an error it was told of.</summary>
	public enum ErrorAction
	{
		Stop,
		Ignore,
		Retry
	}

	public static class ObjectExtensions
	{
		/// <summary>Disposes the object when it is disposable (and not null).</summary>
		public static void TryDispose(this object value)
		{
			DisposableExtensions.TryDispose(value);
		}
	}
}

namespace Devart.SytaTor.Compare
{
	/// <summary>Finds what each object of a set depends on among the others.</summary>
	public interface IDependencyBuilder
	{
		void Initialize(string[] databases, IDictionary<string, IList<IDbObject>> objects, IDataConnectionSupport connection, IServerInformation serverInformation,
			IDbConnectionExtension connectionExtension, ISchemaComparisonOptions options);
		IDictionary<IDbObject, IList<DependencyInfo>> BuildDependencies();
	}

	/// <summary>
	/// The plainest dependencies: an object depends on each other object of the set whose name its
	/// script names (as a word or in brackets), for objects of a database and of scripts alike.
	/// </summary>
	internal sealed class ScriptDependencyBuilder : IDependencyBuilder
	{
		private List<IDbObject> objects = new List<IDbObject>();
		private ISchemaComparisonOptions options;

		public void Initialize(string[] databases, IDictionary<string, IList<IDbObject>> objects, IDataConnectionSupport connection, IServerInformation serverInformation,
			IDbConnectionExtension connectionExtension, ISchemaComparisonOptions options)
		{
			this.objects = objects.Values.SelectMany(o => o).ToList();
			this.options = options;
		}

		public IDictionary<IDbObject, IList<DependencyInfo>> BuildDependencies()
		{
			var result = new Dictionary<IDbObject, IList<DependencyInfo>>();
			foreach (IDbObject dbObject in objects)
			{
				string script = dbObject.GetDdlText(options);
				result[dbObject] = objects.Where(o => o != dbObject && o.ObjectType != "Schema" && Regex.IsMatch(script, @"(\[|\b)" + Regex.Escape(o.Name) + @"(\]|\b)", RegexOptions.IgnoreCase))
					.Select(o => new DependencyInfo(o)).ToList();
			}
			return result;
		}
	}

	internal class DependencyRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.Register<ScriptDependencyBuilder, IDependencyBuilder>("Database");
			builder.Register<ScriptDependencyBuilder, IDependencyBuilder>("Folder");
		}
	}
}

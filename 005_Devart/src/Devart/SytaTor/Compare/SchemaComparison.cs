using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	public enum ComparisonState
	{
		Equal,
		Different,
		OnlyInSource,
		OnlyInTarget,
		DataDifferent,
		Source,
		Target,
		Updated,
		Left,
		SourceOnly = OnlyInSource,
		TargetOnly = OnlyInTarget
	}

	/// <summary>What the comparison's options compare: the schema, the data or both.</summary>
	public enum SynchronizeType
	{
		Schema,
		Data,
		SchemaAndData
	}

	/// <summary>An object of one side matched with the object of the other side.</summary>
	public interface IComparisonObject
	{
		IDbObject Source { get; }
		IDbObject Target { get; }
		ComparisonState State { get; }
		/// <summary>True when a synchronization applies the object.</summary>
		bool IncludeInScript { get; set; }
	}

	public interface ISchemaComparisonObject : IComparisonObject
	{
		/// <summary>True when the object is applied because a chosen one depends on it.</summary>
		bool IncludedAsDependency { get; set; }
	}

	public interface IComparisonResult : IDisposable
	{
		IList<IComparisonObject> ComparisonObjects { get; }
		int EqualCount { get; }
	}

	/// <summary>
	/// Compares two sets of objects of the types it supports: objects match by type, schema and name
	/// and are equal when their scripts are.
	/// </summary>
	public interface ISchemaComparison : IDisposable
	{
		ISchemaComparisonOptions Options { get; set; }
		/// <summary>Held only: the comparison shows no status of its own.</summary>
		bool SuppressStatusUi { get; set; }
		string[] SupportedObjectTypes { get; }
		IMetadataProvider SourceProvider { get; set; }
		IMetadataProvider TargetProvider { get; set; }
		/// <summary>Compares the objects of each type of the source with those of the target.</summary>
		IComparisonResult Compare(IDictionary<string, IList<IDbObject>> source, IDictionary<string, IList<IDbObject>> target, CancellationToken cancellationToken);
	}

	/// <summary>A document that shows a comparison.</summary>
	public interface IComparisonDocument : IDocument
	{
		ISchemaComparison Comparison { get; set; }
		void StartComparison(bool showProgress);
	}

	internal sealed class ComparisonObject : ISchemaComparisonObject
	{
		public ComparisonObject(IDbObject source, IDbObject target, ComparisonState state)
		{
			Source = source;
			Target = target;
			State = state;
			IncludeInScript = state != ComparisonState.Equal;
		}

		public IDbObject Source { get; private set; }
		public IDbObject Target { get; private set; }
		public ComparisonState State { get; private set; }
		public bool IncludeInScript { get; set; }
		public bool IncludedAsDependency { get; set; }
	}

	internal sealed class ComparisonResult : IComparisonResult
	{
		public ComparisonResult(IList<IComparisonObject> objects)
		{
			ComparisonObjects = objects;
		}

		public IList<IComparisonObject> ComparisonObjects { get; private set; }

		public int EqualCount
		{
			get { return ComparisonObjects.Count(o => o.State == ComparisonState.Equal); }
		}

		public void Dispose()
		{
		}
	}

	internal sealed class SchemaComparison : ISchemaComparison
	{
		internal static readonly string[] ObjectTypes =
		{
			"Schema", "User", "DatabaseRole", "ApplicationRole", "Table", "View", "Function", "Procedure", "Trigger", "Synonym", "Sequence"
		};

		public ISchemaComparisonOptions Options { get; set; }
		public bool SuppressStatusUi { get; set; }
		public IMetadataProvider SourceProvider { get; set; }
		public IMetadataProvider TargetProvider { get; set; }

		public string[] SupportedObjectTypes
		{
			get { return ObjectTypes; }
		}

		public IComparisonResult Compare(IDictionary<string, IList<IDbObject>> source, IDictionary<string, IList<IDbObject>> target, CancellationToken cancellationToken)
		{
			var objects = new List<IComparisonObject>();
			foreach (string type in source.Keys.Union(target.Keys))
			{
				IList<IDbObject> sources = source.ContainsKey(type) ? source[type] : new List<IDbObject>();
				var targets = (target.ContainsKey(type) ? target[type] : new List<IDbObject>()).ToList();
				foreach (IDbObject sourceObject in sources)
				{
					cancellationToken.ThrowIfCancellationRequested();
					IDbObject targetObject = targets.FirstOrDefault(t => SameName(sourceObject, t));
					if (targetObject == null)
					{
						objects.Add(new ComparisonObject(sourceObject, null, ComparisonState.OnlyInSource));
						continue;
					}
					targets.Remove(targetObject);
					objects.Add(new ComparisonObject(sourceObject, targetObject, SameScript(sourceObject, targetObject, Options) ? ComparisonState.Equal : ComparisonState.Different));
				}
				objects.AddRange(targets.Select(t => new ComparisonObject(null, t, ComparisonState.OnlyInTarget)));
			}
			return new ComparisonResult(objects);
		}

		internal static bool SameName(IDbObject first, IDbObject second)
		{
			return first.ObjectType == second.ObjectType && string.Equals(first.Name, second.Name, StringComparison.OrdinalIgnoreCase)
				&& string.Equals(first.SchemaName, second.SchemaName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>True when the scripts of the objects are the same but for white space (and case, when the options ignore it).</summary>
		internal static bool SameScript(IDbObject first, IDbObject second, ISchemaComparisonOptions options)
		{
			bool ignoreCase = options != null && Equals(options.GetValue("IgnoreCase"), true);
			return string.Equals(Normalize(first.GetDdlText(options)), Normalize(second.GetDdlText(options)),
				ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
		}

		/// <summary>A script with, outside its string literals (left as written; an apostrophe in a comment starts none), its line
		/// ends and runs of white space made one space, none next to punctuation, and identifiers without brackets, trimmed and
		/// without a closing ; or GO.</summary>
		private static string Normalize(string script)
		{
			var parts = new List<string> { string.Empty };
			string[] pieces = Regex.Split(script ?? string.Empty, @"('(?:[^']|'')*'|--[^\r\n]*|/\*[\s\S]*?\*/)");
			for (int i = 0; i < pieces.Length; i++)
				if (i % 2 == 1 && pieces[i].StartsWith("'")) parts.AddRange(new[] { pieces[i], string.Empty });
				else parts[parts.Count - 1] += pieces[i];
			for (int i = 0; i < parts.Count; i += 2)
				parts[i] = Regex.Replace(Regex.Replace(Regex.Replace(parts[i], @"\s+", " "), @"\[([^\]]*)\]", "$1"), @" ?([^\w ]) ?", "$1").Trim();
			return Regex.Replace(string.Concat(parts), @";?( ?\bGO)?$", string.Empty, RegexOptions.IgnoreCase);
		}

		public void Dispose()
		{
		}
	}
}

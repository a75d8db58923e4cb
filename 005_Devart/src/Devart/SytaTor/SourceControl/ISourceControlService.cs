using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>How the developers share the database of a link.</summary>
	public enum DatabaseDevelopmentModelType
	{
		/// <summary>Each developer works on a copy of his own.</summary>
		Dedicated,
		/// <summary>All developers work on one database.</summary>
		Shared
	}

	/// <summary>A database of a connection linked to a repository.</summary>
	public interface IDatabaseToVersionControlLink
	{
		Guid Id { get; }
		Guid Provider { get; }
		string ConnectionName { get; }
		string ConnectionString { get; }
		string Database { get; }
		IRepositoryInfo RepositoryInfo { get; }
		DatabaseDevelopmentModelType WorkflowType { get; }
		/// <summary>The local folder of the repository's working copy.</summary>
		string SourceFolderPath { get; }
	}

	/// <summary>The links of the databases to their repositories.</summary>
	public interface ISourceControlService
	{
		IEnumerable<IDatabaseToVersionControlLink> Links { get; }
		/// <summary>Keeps the link in the link store.</summary>
		void AddLink(IDatabaseToVersionControlLink link);
		/// <summary>Removes the link and the files kept for it.</summary>
		void RemoveLink(IDatabaseToVersionControlLink link);
	}

	/// <summary>The options of a link: its folders, whether dependencies are included, and the comparison options.</summary>
	public interface ISourceControlOptions : IOptionGroup
	{
		ISchemaComparisonOptions SchemaComparisonOptions { get; }
		/// <summary>The working copy of the repository.</summary>
		string SourceFolderPath { get; set; }
		/// <summary>The folder kept for the link.</summary>
		string LinkFolderPath { get; set; }
		/// <summary>The scripts of the objects as they were when last the same in the database and the repository.</summary>
		string DatabaseFolderPath { get; set; }
		bool IncludeDependencies { get; set; }
	}

	/// <summary>The options of a link; a provider's options set its comparison options.</summary>
	[OptionGroupController(typeof(SourceControlOptionsController))]
	public abstract class SourceControlOptionsBase : OptionGroup, ISourceControlOptions
	{
		public ISchemaComparisonOptions SchemaComparisonOptions { get; protected set; }

		[Persistent]
		[Category("General")]
		public string SourceFolderPath { get; set; }

		[Persistent]
		[Category("General")]
		public string LinkFolderPath { get; set; }

		[Persistent]
		[Category("General")]
		public string DatabaseFolderPath { get; set; }

		[Persistent]
		[DefaultValue(true)]
		[Category("General")]
		[StringResource(typeof(SourceControlSR), "Option_IncludeDependencies")]
		public bool IncludeDependencies { get; set; }
	}
}

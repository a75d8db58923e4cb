using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using DataSourceTypes;
using SourceControl.Comparison;
using ComparisonItems;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace App.SchemaSync
{
	/// <summary>
	/// Represent a worker task for check-in source database synchronization operation.
	/// </summary>
	internal class SchemaSyncTask : ExecutableTask
	{
		#region Fields
		private ISchemaSynchronization schemaSynchronization;
		private IComparisonResult comparisonResult;
		private IEnumerable<ComparisonItem> selectedItems;
		private SourceObjectKind scope;
		private ICollection<ISchemaComparisonObject> additionalDependencies;
		#endregion Fields
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaSyncTask"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="session">The session.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SchemaSyncTask(LinkModel context, VersionControlSession session)
			: base(context, session)
		{
			// The synchronization service is resolved once, when the task is constructed, and is
			// disposed together with the task.
			schemaSynchronization = session.Container.Resolve<IComparisonService>().Container.Resolve<ISchemaSynchronization>();
		}
		#endregion Constructors
		#region Methods

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			((IDisposable)schemaSynchronization).Dispose();
		}
		#endregion Methods
		#region Properties

		/// <summary>
		/// Gets or sets the Compare result.
		/// </summary>
		/// <value>The Compare result.</value>
		public IComparisonResult ComparisonResult
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get 
			{ 
				return comparisonResult; 
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				comparisonResult = value;
			}
		}

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		/// <value>The selected items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IEnumerable<ComparisonItem> SelectedItems()
		{
			return selectedItems;
		}

		/// <summary>
		/// Sets the selected items.
		/// </summary>
		/// <value>The selected items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SelectedItems(IEnumerable<ComparisonItem> value)
		{
			selectedItems = value;
		}

		/// <summary>
		/// Gets the scope.
		/// </summary>
		/// <value>The scope.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SourceObjectKind Scope()
		{
			return scope;
		}

		/// <summary>
		/// Sets the scope.
		/// </summary>
		/// <value>The scope.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Scope(SourceObjectKind value)
		{
			scope = value;
		}

		/// <summary>
		/// Gets the additional dependencies.
		/// </summary>
		/// <value>The additional dependencies.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ICollection<ISchemaComparisonObject> AdditionalDependencies()
		{
			return additionalDependencies;
		}

		/// <summary>
		/// Sets the additional dependencies.
		/// </summary>
		/// <value>The additional dependencies.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AdditionalDependencies(ICollection<ISchemaComparisonObject> value)
		{
			additionalDependencies = value;
		}

		/// <summary>
		/// Executes this tasks.
		/// </summary>
		/// <param name="token">The cancellation token.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteCore(CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			// Copies the selection into a list, so the lookup below works on a single fixed
			// enumeration for every comparison object.
			List<ComparisonItem> selectedItemsSnapshot = new List<ComparisonItem>(SelectedItems());

			foreach (IComparisonObject item in ComparisonResult.ComparisonObjects)
			{
				// Every comparison object is marked, not only the selected ones, so a flag left
				// over from an earlier run is cleared when the object is no longer selected.
				item.IncludeInScript = ComparisonHelpers.FindMatchIndex(item, selectedItemsSnapshot) >= 0;
			}
			
			token.ThrowIfCancellationRequested();

			// Synchronization must be initialized before additional dependencies are updated,
			// because the update depends on the providers and on the source and target
			// dependencies set there.
			InitializeSynchronization();
			token.ThrowIfCancellationRequested();
			schemaSynchronization.UpdateAdditionalDependencies();
			// Stores the dependencies the synchronization adds beyond the user's selection. The
			// caller reads them through AdditionalDependencies().
			AdditionalDependencies(schemaSynchronization.GetAdditionalDependencies());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeSynchronization()
		{
			// The left side is always built from the database objects already loaded into the
			// model. The right side depends on Scope.
			IDbObjectsMetadataProvider leftMetadataProvider = ComparisonHelpers.CreateDbObjectsMetadataProvider(Model.Container, Context);
			IMetadataProvider rightMetadataProvider = CreateMetadataProvider(Scope());

			((IStorageSynchronization)schemaSynchronization).Initialize(ComparisonResult, (IOptionGroup)Context.Options.SchemaComparisonOptions, leftMetadataProvider, rightMetadataProvider);

			// The direction of dependencies follows the scope. For Database, the incoming
			// dependencies are the source and the outgoing ones are the target. For SourceFolder,
			// these are swapped.
			switch (Scope())
			{
				case SourceObjectKind.Database:
					schemaSynchronization.SourceDependencies = Context.GetIncomingDependencies();
					schemaSynchronization.TargetDependencies = Context.GetOutgoingDependencies();
					break;
				case SourceObjectKind.SourceFolder:
					schemaSynchronization.SourceDependencies = Context.GetOutgoingDependencies();
					schemaSynchronization.TargetDependencies = Context.GetIncomingDependencies();
					break;
				// DatabaseFolder is not a valid scope for synchronization, and neither is any
				// other value, so both throw.
				case SourceObjectKind.DatabaseFolder:
				default:
					throw new ArgumentException();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IMetadataProvider CreateMetadataProvider(SourceObjectKind kind)
		{
			switch (kind)
			{
				case SourceObjectKind.Database:
					return ComparisonHelpers.CreateDatabaseMetadataProvider(Model.Container,
						Context.GetLinkInfo().FindConnectionSupport(),
						Context.GetLinkInfo().Database);
				case SourceObjectKind.SourceFolder:
					return ComparisonHelpers.CreateScriptFolderMetadataProvider(Model.Container,
						Context.GetLinkInfo().SourceFolderPath,
						Context.GetLinkInfo().FindConnectionSupport().ServerInformation,
						Context.GetLinkInfo().Database);
				// Only Database and SourceFolder have a right-side metadata provider. Any other
				// kind throws.
				case SourceObjectKind.DatabaseFolder:
				default:
					throw new ArgumentException();
			}
		}
		#endregion Methods
	}
}

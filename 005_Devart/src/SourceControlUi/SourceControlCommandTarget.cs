/*
 * Drives a source control document by keeping three bindable lists of comparison items:
 * uncommitted, outdated and conflicting. Commit, get latest and refresh run on background workers,
 * and the class answers the shell's Refresh, CommitChanges and GetLatestChanges commands. Each
 * list has an ItemSelection that records which rows are ticked, so ticks survive when
 * RefreshControlCollections clears and rebuilds the lists from the controller's link context. Long
 * operations wrap their work in Controller.StartOperation and FinishOperation, disable the view's
 * actions, and write a started line and a finished line to the General output group. Before a
 * commit or get latest, unticked rows that the ticked ones depend on are offered in a dialog,
 * where they can be included or the run cancelled.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Linq;
using Devart.Shell;

using Devart.SytaTor.VersionControl;

using Devart.SytaTor;
using Devart.SytaTor.Compare;

using Exception = System.Exception;
using Devart.SytaTor.SourceControl;

using ActivityUi;
using AlgorithmKinds;
using CheckDependency;
using ComparisonItems;
using DatabaseLinks;
using SourceControl.Resources;
using SourceControl.Sorting;
#endregion

namespace SourceControlUi
{
	/// <summary>
	/// Every operation reaches the link context through Controller, which the constructor sets
	/// together with the view, so both must be non-null before any member runs.
	/// </summary>
	internal class SourceControlCommandTarget : ICommandTarget
	{
		#region Private graphics objects

		/// <summary>
		/// The view that shows the lists, the comment box, the text compare host and the action
		/// buttons; every worker completion handler checks its IsDisposed flag before touching it.
		/// </summary>
		private ActivityView fm;
		/// <summary>
		/// Left null until SupportedObjectTypes first runs, then kept for later calls.
		/// </summary>
		private List<string> _supportedObjectTypes;
		private SourceControlDocumentController _controller;
		/// <summary>
		/// Each selection records the ticked rows of its list so RefreshControlCollections can
		/// restore Checked after a rebuild; DoUpdateCheckedItemsCollections copies ticks into them,
		/// and FillList replaces their content with objects passed by a command.
		/// </summary>
		private ItemSelection commitSelection;
		private ItemSelection getLatestSelection;
		private ItemSelection conflictSelection;

		private SourceControlDocumentController Controller
		{
			get { return _controller; }
			set { _controller = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public IIocContainer IocContainer()
		{
			// Resolves through the controller's service container; RefreshControlCollections
			// instead uses the container registered for the link's provider.
			return Controller.GetServiceContainer();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<string> SupportedObjectTypes()
		{
			// The list is built once from the schema comparison resolved through the comparison
			// service, and the same instance is returned on every later call, so a caller that
			// changes it changes the cached copy.
			if (_supportedObjectTypes == null)
			{
				IIocContainer container = IocContainer().Resolve<IComparisonService>().Container;
				ISchemaComparison comparison = container.Resolve<ISchemaComparison>();

				_supportedObjectTypes = new List<string>(comparison.SupportedObjectTypes);
			}

			return _supportedObjectTypes;
		}

		/// <summary>
		/// Rows for uncommitted changes; RefreshControlCollections clears and refills this list
		/// between SuspendEvents and ResumeEvents.
		/// </summary>
		private SuspendableBindingList<CommitItem> commitItems = new SuspendableBindingList<CommitItem>();

		/// <summary>
		/// Gets the commit items.
		/// </summary>
		/// <value>The commit items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BindingList<CommitItem> GetCommitItems()
		{
			return this.commitItems;
		}

		/// <summary>
		/// Rows for outdated objects, rebuilt the same way; GetLatest acts on its ticked rows.
		/// </summary>
		private SuspendableBindingList<GetLatestFieldNames> getLatestItems = new SuspendableBindingList<GetLatestFieldNames>();

		/// <summary>
		/// Gets the latest items.
		/// </summary>
		/// <value>The latest items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BindingList<GetLatestFieldNames> GetLatestItems()
		{
			return this.getLatestItems;
		}

		/// <summary>
		/// Rows for conflicting objects; ResolveConflictsMine and ResolveConflictsTheirs act on its
		/// ticked rows.
		/// </summary>
		private SuspendableBindingList<CommitFieldNames> conflictItems = new SuspendableBindingList<CommitFieldNames>();

		/// <summary>
		/// Gets the conflict items.
		/// </summary>
		/// <value>The conflict items.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BindingList<CommitFieldNames> GetConflictItems()
		{
			return this.conflictItems;
		}

		/// <summary>
		/// Gets the selection of the commit items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ItemSelection GetCommitSelection()
		{
			return this.commitSelection;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetCommitSelection(ItemSelection value)
		{
			this.commitSelection = value;
		}

		/// <summary>
		/// Gets the selection of the get latest items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ItemSelection GetLatestSelection()
		{
			return this.getLatestSelection;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetLatestSelection(ItemSelection value)
		{
			this.getLatestSelection = value;
		}

		/// <summary>
		/// Gets the selection of the conflict items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ItemSelection GetConflictSelection()
		{
			return this.conflictSelection;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetConflictSelection(ItemSelection value)
		{
			this.conflictSelection = value;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SourceControlCommandTarget"/> class.
		/// </summary>
		/// <param name="control">Activity view.</param>
		/// <param name="controller">Controller.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SourceControlCommandTarget(ActivityView control, SourceControlDocumentController controller)
		{
			// The private setters are called only here, so the three selection objects are created
			// once and kept for the lifetime of this target.
			SetCommitSelection(new ItemSelection());
			SetLatestSelection(new ItemSelection());
			SetConflictSelection(new ItemSelection());

			Controller = controller;
			this.fm = control;
		}

		#endregion

		#region Class implementation

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Commit()
		{
			// The check runs only when the shell's product info implements ILaysenseInfo;
			// otherwise it is skipped.
			ILaysenseInfo info = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
			
			if (info != null)
				info.ValidateLaysense(10);

			// When the repository supports comments, an empty comment stops the commit, and focus
			// moves to the comment box before the warning appears.
			if(VersionControlUtils.IsCommentSupported(this.Controller.GetLinkContext().GetLinkInfo().RepositoryInfo)
				&& string.IsNullOrEmpty(fm.GetCommentText()))
			{
				fm.FocusComment();
				
				ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, SourceControlSR.PleaseEnterComment);
				return;
			}
			// The query is deferred and re-evaluated each time it is enumerated, so rows that
			// ShowDependentWindow ticks later are included when CommitChanges enumerates it.
			var commitItems = from item in this.commitItems where item.Checked select item.Item;
			if (!commitItems.Any())
			{
				ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForCommit);
				return;
			}

			// The completion handler re-enables the actions only after an error or cancellation;
			// after a successful commit they are not re-enabled here.
			fm.SetActionsEnabled(false);

			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate
												{
													ICollection<ISchemaComparisonObject> dependentComparisonObjects;
													try
													{
														// This runs on the worker thread and blocks until
														// the source control returns the objects that the
														// ticked items depend on.
														dependentComparisonObjects = Controller.SourceControl.WaitDependentObjects(commitItems, SourceControlAction.Commit);
													}
													finally
													{
														// FinishOperation is marshalled to the UI thread and
														// runs whether the wait succeeds or throws, so the
														// operation opened before RunWorkerAsync is closed
														// before the dependency dialog can appear.
														ServiceManager.SyncInvoke.Invoke(new Action(Controller.FinishOperation), null);
													}

													// Only unticked rows that match a dependent object
													// bring up the dialog; if the user rejects it, the
													// thrown OperationCanceledException ends the worker,
													// and the completion handler reports the run as
													// canceled rather than failed.
													if (null != dependentComparisonObjects
														&& dependentComparisonObjects.Count > 0
														&& !ShowDependentWindow(dependentComparisonObjects, this.commitItems))
													{
														throw new OperationCanceledException();
													}

													// A new operation is opened, this time with true,
													// just before the actual commit, and the comment
													// text is read from the view at this point.
													ServiceManager.SyncInvoke.Invoke(new Action(() => Controller.StartOperation(true)), null);

													Controller.SourceControl.CommitChanges(commitItems, fm.GetCommentText());
												};
			// Runs after the worker ends; the comment is cleared only when the commit raised no
			// error.
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
					{
						if (this.fm.IsDisposed)
							return;

						if (e.Error == null)
						{
							this.fm.SetCommentText(string.Empty);
						}

						ShowSourceControlNotification(
							SourceControlAction.Commit,
							false,
							e.Error);

						// An exception from DoWork arrives in e.Error with e.Cancelled false, so
						// this branch also covers the OperationCanceledException thrown above and
						// re-enables the actions for another try.
						if (!e.Cancelled && e.Error != null)
						{
							fm.SetActionsEnabled(true);
						}

						// sender is the BackgroundWorker; when the view is already disposed, the
						// early return above skips this step.
						ObjectExtensions.TryDispose(sender);
					};
			// StartOperation and the started notification run on the UI thread before the worker
			// begins, so the output group is opened before the completion handler can close it.
			Controller.StartOperation(false);
			ShowSourceControlNotification(SourceControlAction.Commit, true, null);
			worker.RunWorkerAsync();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void GetLatest()
		{
			ILaysenseInfo info = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
			
			if (info != null)
				info.ValidateLaysense(10);

			// Deferred like the commit query: GetLatestObjects and the completion handler
			// enumerate it again, so each sees the ticks as they are at that moment.
			var getLatestItems = from item in this.getLatestItems where item.Checked select item.Item;
			if (!getLatestItems.Any())
			{
				ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForGetLatest);
				return;
			}

			// A ticked row whose read-only object is a Table brings up a data-loss warning with OK
			// and Cancel buttons; a return value of 1 aborts before any state changes.
			if (getLatestItems.Any(item => item.GetReadOnlyObject() != null && item.GetReadOnlyObject().ObjectType == "Table"))
			{
				if (ServiceManager.Messages.ShowCustomMessage(
					ServiceManager.MainWindow,
					SourceControlSR.WarningOperationCanCauseLossOfData,
					string.Empty,
					new string[] { GlossaryRes.OkButton, GlossaryRes.CancelButton },
					0,
					1,
					MessageBoxIcon.Warning) == 1)
				{
					return;
				}
			}

			fm.SetActionsEnabled(false);

			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate
			{
				ICollection<ISchemaComparisonObject> dependentComparisonObjects;
				try
				{
					dependentComparisonObjects = Controller.SourceControl.WaitDependentObjects(getLatestItems, SourceControlAction.GetLatest);
				}
				finally
				{
					ServiceManager.SyncInvoke.Invoke(new Action(Controller.FinishOperation), null);
				}

				if (null != dependentComparisonObjects
					&& dependentComparisonObjects.Count > 0
					&& !ShowDependentWindow(dependentComparisonObjects, this.getLatestItems))
				{
					throw new OperationCanceledException();
				}

				// Same pattern as in Commit: the first operation ends before the dependency dialog
				// can appear, and a new one starts before GetLatestObjects runs.
				ServiceManager.SyncInvoke.Invoke(new Action(() => Controller.StartOperation(true)), null);

				Controller.SourceControl.GetLatestObjects(getLatestItems);
			};
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
			{
				if (this.fm.IsDisposed)
					return;

				ShowSourceControlNotification(
					SourceControlAction.GetLatest,
					false,
					e.Error);

				// Only after a successful run, and only when an IDbExplorerManager is registered,
				// the explorer nodes for the affected objects are refreshed; each row contributes
				// its writeable object, or the read-only one when that is null.
				if (e.Error == null && ((IIocContainerBuilder)this.IocContainer()).IsRegistered<IDbExplorerManager>())
				{
					IDbExplorerManager manager = IocContainer().Resolve<IDbExplorerManager>();
					manager.RefreshNodes(Controller.GetLinkContext().GetLinkInfo().FindConnectionSupport(), getLatestItems.Select(item => item.GetWriteableObject() ?? item.GetReadOnlyObject()));
				}

				// As in Commit, an error that includes cancellation re-enables the actions, while
				// a successful run leaves them disabled here.
				if (!e.Cancelled && e.Error != null)
				{
					fm.SetActionsEnabled(true);
				}

				ObjectExtensions.TryDispose(sender);
			};

			Controller.StartOperation(false);
			ShowSourceControlNotification(SourceControlAction.GetLatest, true, null);
			worker.RunWorkerAsync();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetCommitItemsChecked(bool containerEnabled)
		{
			// Ticks or unticks every row; the selection object is left unchanged, so it sees the
			// change only when DoUpdateCheckedItemsCollections next runs.
			foreach (CommitItem item in commitItems)
			{
				item.Checked = containerEnabled;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetGetLatestItemsChecked(bool containerEnabled)
		{
			foreach (GetLatestFieldNames item in getLatestItems)
			{
				item.Checked = containerEnabled;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetConflictItemsChecked(bool containerEnabled)
		{
			foreach (CommitFieldNames item in conflictItems)
			{
				item.Checked = containerEnabled;
			}
		}

		/// <summary>
		/// Updates the outdated and the uncommitted items. 
		/// </summary>	
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void RefreshItems()
		{
			// This form saves the current ticks first; FillList instead calls the private overload
			// with false after it has set a selection itself.
			RefreshItems(true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshItems(bool saveSelection)
		{
			fm.SetActionsEnabled(false);

			BackgroundWorker worker = new BackgroundWorker();

			// The operation starts and, unless the caller has just set the selections, the current
			// ticks are saved before the lists are rebuilt in ReloadItems. This lets
			// RefreshControlCollections restore them.
			Controller.StartOperation(false);

			// Both branches end in BeginUpdate2; the only difference is whether the ticks are
			// saved first through UpdateAllSelectedItems.
			if (saveSelection)
				UpdateAllSelectedItems();
			else
				this.fm.BeginUpdate2();

			// The worker only refreshes the collections in the link context; the lists are read
			// back into the rows in the completion handler on the UI thread.
			worker.DoWork += delegate
												{
													Controller.SourceControl.RefreshUncommittedAndOutdatedCollections();
												};
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
					{
						if (this.fm.IsDisposed)
							return;

						// Unlike Commit and GetLatest, this handler ends the operation itself and
						// re-enables the actions whatever the outcome, and ReloadItems rebuilds
						// the lists even after an error.
						this.Controller.FinishOperation();
						ReloadItems();
						ObjectExtensions.TryDispose(sender);
						ShowSourceControlNotification(
							SourceControlAction.Refresh,
							false,
							e.Error);
						fm.SetActionsEnabled(true);
					};
			ShowSourceControlNotification(SourceControlAction.Refresh, true, null);
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Shows the differences of the item at the specified index.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <param name="index">The index of the selected item.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ShowSelectedItemDiff(IList items, int index)
		{
			// A negative index means nothing is selected: captions, images and texts are cleared
			// and differences are turned off.
			if (index < 0)
			{
				fm.GetTextCompareHost().SourceCaption = fm.GetTextCompareHost().TargetCaption = string.Empty;
				fm.GetTextCompareHost().EqualityImage = fm.GetTextCompareHost().SourceImage = fm.GetTextCompareHost().TargetImage = null;
				fm.GetTextCompareHost().CompareControl.ShowDifferences = false;
				fm.GetTextCompareHost().CompareControl.SetTexts(string.Empty, string.Empty, null);
				return;
			}

			// A row that is not an IComparisonItem leaves the compare host unchanged.
			IComparisonItem item = items[index] as IComparisonItem;
			if (item == null)
			{
				return;
			}

			string ddlText1;
			string ddlText2;
			string name1;
			string name2;
			bool showDifferences;

			// If retrieval reports false, both texts fall back to empty, while the captions and
			// the showDifferences flag keep whatever the call set.
			if (!RetriveDdlText(item.Item, out ddlText1, out ddlText2, out name1, out name2, out showDifferences))
			{
				ddlText1 = ddlText2 = string.Empty;
			}

			string sourceText = ddlText1;
			string targetText = ddlText2;
			// Each side keeps the does-not-exist caption unless that side's object is present.
			string sourceCaption = CompareSR.ObjectDoesNotExist;
			string targetCaption = CompareSR.ObjectDoesNotExist;
			int equalityImage = -1;

			// Any state other than the four listed keeps -1, which is passed to GetImage
			// unchanged.
			switch (item.Item.GetComparisonState())
			{
				case ComparisonState.OnlyInTarget:
					equalityImage = 2126;
					break;
				case ComparisonState.OnlyInSource:
					equalityImage = 2125;
					break;
				case ComparisonState.Equal:
					equalityImage = 2121;
					break;
				case ComparisonState.Different:
					equalityImage = 2122;
					break;
			}

			Image sourceImage = null;
			Image targetImage = null;

			if (item.Item.GetWriteableObject() != null)
			{
				// Conflict rows are recognised by comparing the displayed change type with the
				// conflict text, and they get fixed images instead of the image for their object
				// type.
				if (item.ChangeType == SourceControlSR.ChangeTypeConflictDisplayText)
				{
					sourceImage = ServiceManager.Images.GetImage(4315);
				}
				else
				{
					sourceImage = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(item.Item.GetWriteableObject().ObjectType));
				}
				sourceCaption = name1;
			}

			if (item.Item.GetReadOnlyObject() != null)
			{
				if (item.ChangeType == SourceControlSR.ChangeTypeConflictDisplayText)
				{
					targetImage = ServiceManager.Images.GetImage(4316);
				}
				else
				{
					targetImage = ServiceManager.Images.GetImage(SytaTorUtils.GetImageByType(item.Item.GetReadOnlyObject().ObjectType));
				}
				targetCaption = name2;
			}

			// Get latest rows show the read-only object on the source side, so captions, texts and
			// images are swapped and the two one-sided images trade places; for example, an
			// OnlyInTarget row starts with 2126 and is shown with 2125.
			if (item is GetLatestFieldNames)
			{
				string swapText = sourceCaption;
				sourceCaption = targetCaption;
				targetCaption = swapText;

				swapText = sourceText;
				sourceText = targetText;
				targetText = swapText;

				Image swapImage = sourceImage;
				sourceImage = targetImage;
				targetImage = swapImage;

				if (equalityImage == 2126)
				{
					equalityImage = 2125;
				}
				else if (equalityImage == 2125)
				{
					equalityImage = 2126;
				}
			}

			fm.GetTextCompareHost().TargetImage = targetImage;
			fm.GetTextCompareHost().SourceImage = sourceImage;
			fm.GetTextCompareHost().SourceCaption = sourceCaption;
			fm.GetTextCompareHost().TargetCaption = targetCaption;
			fm.GetTextCompareHost().EqualityImage = ServiceManager.Images.GetImage(equalityImage);

			// When differences are off, the flag is cleared before SetTexts runs; when they are
			// on, it is set only after the new texts are in place.
			if (!showDifferences)
			{
				fm.GetTextCompareHost().CompareControl.ShowDifferences = false;
			}

			fm.GetTextCompareHost().CompareControl.SetTexts(
				sourceText,
				targetText,
				this.Controller.GetLinkContext().Options.SchemaComparisonOptions);

			if (showDifferences)
			{
				fm.GetTextCompareHost().CompareControl.ShowDifferences = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ResolveConflictsMine()
		{
			// Deferred query over the ticked conflict rows, handed directly to the resolver.
			var conflictItems = this.conflictItems
				.Where(item => item.Checked)
				.Select(item => item.Item);

			if (!conflictItems.Any())
			{
				ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
				return;
			}

			this.Controller.SourceControl.ResolveConflictMine(conflictItems);
			// Ticks are saved before the rebuild so RefreshControlCollections can restore them;
			// both steps run synchronously on the calling thread, with no worker and no
			// StartOperation call.
			DoUpdateCheckedItemsCollections();
			RefreshControlCollections();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ResolveConflictsTheirs()
		{
			var conflictItems = this.conflictItems
				.Where(item => item.Checked)
				.Select(item => item.Item);

			if (!conflictItems.Any())
			{
				ServiceManager.Messages.ShowWarning(ServiceManager.MainWindow, SourceControlSR.NoObjectsMarkedForConflict);
				return;
			}
			this.Controller.SourceControl.ResolveConflictTheirs(conflictItems);
			DoUpdateCheckedItemsCollections();
			RefreshControlCollections();
		}

		/// <param name="items">
		/// The items.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void ShowHistory(List<IComparisonItem> items)
		{
			// Each row contributes its writeable object, or the read-only one when that is null,
			// and the link and the list are passed as one KeyValuePair argument to the
			// ChangesHistory command.
			IDatabaseToVersionControlLink controller = this.Controller.GetLinkContext().GetLinkInfo();
			var dbObjects = new KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>>(controller,items.Select(item => item.Item.GetWriteableObject() ?? item.Item.GetReadOnlyObject()).ToList());

			ServiceManager.Commands.InvokeCommand("ChangesHistory", "SourceControl", dbObjects);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DoEditSettings()
		{
			Controller.ShowOptionsAndApply();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReloadItems()
		{
			// Rebuilds the three lists first, then asks the view to reload everything.
			RefreshControlCollections();
			this.fm.ReloadAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RefreshControlCollections()
		{
			// The container comes from the link's provider rather than from IocContainer(), and
			// the supported types are read again on every call instead of from the cached list.
			IComparisonService service = ServiceManager.GetContainer(Controller.GetLinkContext().GetLinkInfo().Provider).Resolve<IComparisonService>();
			ISchemaComparison comparison = service.Container.Resolve<ISchemaComparison>();
			List<string> supportedObjectTypes = new List<string>(comparison.SupportedObjectTypes);
			// All three lists are sorted with one comparer built from the supported types before
			// any rows are created.
			ComparisonObjectComparer comparer = new ComparisonObjectComparer(supportedObjectTypes, false);

			List<ComparisonItem> uncommitted = new List<ComparisonItem>(Controller.GetLinkContext().GetSourceItems());
			List<ComparisonItem> outdated = new List<ComparisonItem>(Controller.GetLinkContext().GetTargetItems());
			List<ComparisonItem> conflicted = new List<ComparisonItem>(Controller.GetLinkContext().GetResultItems());

			uncommitted.Sort(comparer);
			outdated.Sort(comparer);
			conflicted.Sort(comparer);

			// Each list is cleared and refilled with events suspended, and the finally block
			// resumes them even if building a row throws; Checked comes from the matching
			// selection, so ticks survive the rebuild.
			commitItems.SuspendEvents();
			try
			{
				commitItems.Clear();
				foreach (ComparisonItem item in uncommitted)
				{
					CommitItem commitItem = new CommitItem(item);
					commitItem.Checked = GetCommitSelection().IsSelected(commitItem);
					commitItems.Add(commitItem);
				}
			}
			finally
			{
				commitItems.ResumeEvents();
			}

			getLatestItems.SuspendEvents();
			try
			{
				getLatestItems.Clear();
				foreach (ComparisonItem item in outdated)
				{
					GetLatestFieldNames latestItem = new GetLatestFieldNames(item);
					latestItem.Checked = GetLatestSelection().IsSelected(latestItem);
					getLatestItems.Add(latestItem);
				}
			}
			finally
			{
				getLatestItems.ResumeEvents();
			}

			conflictItems.SuspendEvents();
			try
			{
				conflictItems.Clear();
				foreach (ComparisonItem item in conflicted)
				{
					CommitFieldNames conflictItem = new CommitFieldNames(item);
					conflictItem.Checked = GetConflictSelection().IsSelected(conflictItem);
					conflictItems.Add(conflictItem);
				}
			}
			finally
			{
				conflictItems.ResumeEvents();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoUpdateCheckedItemsCollections()
		{
			// Each selection is reset and then given exactly the rows ticked now, so rows unticked
			// since the last save drop out of it.
			GetCommitSelection().Reset();
			foreach (CommitItem item in this.commitItems)
			{
				if (item.Checked)
				{
					GetCommitSelection().AddCheckedItem(item);
				}
			}

			GetLatestSelection().Reset();
			foreach (GetLatestFieldNames item in this.getLatestItems)
			{
				if (item.Checked)
				{
					GetLatestSelection().AddCheckedItem(item);
				}
			}

			GetConflictSelection().Reset();
			foreach (CommitFieldNames item in this.conflictItems)
			{
				if (item.Checked)
				{
					GetConflictSelection().AddCheckedItem(item);
				}
			}
		}

		/// <summary>
		/// Adds the items.
		/// </summary>
		/// <param name="list">
		/// The list.
		/// </param>
		/// <param name="dbObjects">
		/// The db objects.
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillList(ItemSelection list, IEnumerable<IDbObject> dbObjects)
		{
			// An empty sequence gives false here and leaves the selection empty after the reset.
			bool optionsRecursive = dbObjects.Any(db => db.ObjectType == "Database");
			// When no operation is running, the ticks of all lists are saved first and a refresh
			// follows with saveSelection false, so the refresh does not overwrite the selection
			// just filled; while an operation runs, only the selection is replaced.
			bool reload = !this.Controller.GetInProgress();
			if (reload)
				DoUpdateCheckedItemsCollections();

			// Change notifications stay off while the selection is reset, its recursive flag set
			// and its items added, and come back on afterwards.
			list.SetRaiseListChangedEvents(false);
			list.Reset();
			list.SetRecursiveUpdate(optionsRecursive);
			foreach (IDbObject dbObject in dbObjects)
			{
				list.AddItem(dbObject);
			}
			list.SetRaiseListChangedEvents(true);

			if (reload)
			{
				RefreshItems(false);
			}
		}

		#region Helping routines

		/// <summary>
		/// Gets the ddl.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="writable">if set to <c>true</c>, the ddl of the writeable object is returned.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetDdl(ComparisonItem item, bool writable)
		{
			// Both the server information and the comparison options come from the current link;
			// the chosen object must be non-null, which RetriveDdlText checks before each call.
			IServerInformation info = this.Controller.GetLinkContext().GetLinkInfo().FindConnectionSupport().ServerInformation;
			IOptionGroup options = this.Controller.GetLinkContext().Options.SchemaComparisonOptions;

			if (!writable)
			{
				return item.GetReadOnlyObject().GetDdlText(options, info);
			}

			return item.GetWriteableObject().GetDdlText(options, info);
		}

		/// <summary>
		/// Retrives the ddl text .
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="text1">The text1.</param>
		/// <param name="text2">The text2.</param>
		/// <param name="caption1">The caption1.</param>
		/// <param name="caption2">The caption2.</param>
		/// <param name="result">if set to <c>true</c>, the differences are shown.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool RetriveDdlText(ComparisonItem item, out string text1, out string text2, out string caption1, out string caption2, out bool result)
		{
			text1 = string.Empty;
			text2 = string.Empty;
			caption1 = string.Empty;
			caption2 = string.Empty;

			// && binds tighter than ||, so the result is true for Different, or for Left only when
			// both objects exist; for example, Left with no read-only object gives false.
			result = item.GetComparisonState() == ComparisonState.Different ||
					 item.GetComparisonState() == ComparisonState.Left && item.GetWriteableObject() != null && item.GetReadOnlyObject() != null;

			if (item.GetWriteableObject() != null)
			{
				caption1 = item.GetWriteableObject().FullName;
			}

			if (item.GetReadOnlyObject() != null)
			{
				caption2 = item.GetReadOnlyObject().FullName;
			}

			if (item.GetWriteableObject() != null)
			{
				text1 = GetDdl(item, true);
			}

			if (item.GetReadOnlyObject() != null)
			{
				text2 = GetDdl(item, false);
			}

			return true;
		}

		/// <summary>
		/// Shows the dependent window.
		/// </summary>
		/// <param name="dependentComparisonObjects">The dependent comparison objects.</param>
		/// <param name="allItems">All items.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ShowDependentWindow(IEnumerable<ISchemaComparisonObject> dependentComparisonObjects, IEnumerable<IComparisonItem> allItems)
		{
			// When every row is already ticked, no dependency can be missing, so the check passes
			// without a dialog.
			var uncheckedItems = allItems.Where(item => !item.Checked);
			if (!uncheckedItems.Any())
			{
				return true;
			}

			List<IComparisonItem> dependentItems = new List<IComparisonItem>();

			// Each unticked row is matched through its writeable object, or its read-only one when
			// that is null; matching rows are ticked and collected.
			foreach (IComparisonItem uncheckedItem in uncheckedItems)
			{
				AddItemToListIfThereIsInCollection(uncheckedItem, dependentItems, uncheckedItem.Item.GetWriteableObject() ?? uncheckedItem.Item.GetReadOnlyObject(), dependentComparisonObjects);
			}

			if (dependentItems.Count <= 0)
			{
				return true;
			}

			DialogResult result;

			// The dialog runs on the UI thread: through SyncInvoke when called from a worker, as
			// Commit and GetLatest do, or directly otherwise.
			if (ServiceManager.SyncInvoke.InvokeRequired)
			{
				result = (DialogResult)ServiceManager.SyncInvoke.Invoke(new Func<DialogResult>(() => new CheckDependencyForm(dependentItems).ShowDialog()), null);
			}
			else
			{
				result = new CheckDependencyForm(dependentItems).ShowDialog();
			}

			// Any result other than OK unticks the rows ticked above and returns false, which
			// makes the caller cancel; with OK they stay ticked, and the caller's deferred query
			// picks them up.
			if (result != DialogResult.OK)
			{
				foreach (var item in dependentItems)
				{
					item.Checked = false;
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the item to list if there is in collection.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="listToAddItemTo">The list to add item to.</param>
		/// <param name="dbObject">The db object.</param>
		/// <param name="comparisonObjectCollection">The comparison object collection.</param>
		/// <param name="comparer">The comparer of the db objects.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddItemToListIfThereIsInCollection(IComparisonItem item, List<IComparisonItem> listToAddItemTo, IDbObject dbObject, IEnumerable<ISchemaComparisonObject> comparisonObjectCollection, IEqualityComparer<IDbObject> comparer = null)
		{
			// A row already in the list is skipped, so it is added at most once.
			if (listToAddItemTo.Contains(item))
			{
				return;
			}

			foreach (ISchemaComparisonObject comparisonObject in comparisonObjectCollection)
			{
				// Each comparison object is tested through its Source, or its Target when Source
				// is null; without a comparer only the same instance matches, and the first match
				// ends the search.
				var o = comparisonObject.Source ?? comparisonObject.Target;
				if (o == dbObject || (comparer != null && comparer.Equals(o, dbObject)))
				{
					item.Checked = true;
					listToAddItemTo.Add(item);
					return;
				}
			}
		}

		/// <summary>
		/// Writes the state of the source control operation to the output.
		/// </summary>
		/// <param name="action">The operation.</param>
		/// <param name="started">if set to <c>true</c>, the operation is started.</param>
		/// <param name="error">The error of the operation.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowSourceControlNotification(SourceControlAction action, bool started, Exception error)
		{
			// started takes precedence over error; otherwise an OperationCanceledException is
			// reported as canceled, any other error as failed, and no error as done.
			string state;
			if (started)
			{
				state = SourceControlSR.SourceControlStarted;
			}
			else if (error != null)
			{
				state = error is OperationCanceledException ? SourceControlSR.SourceControlCanceled : SourceControlSR.SourceControlFailed;
			}
			else
			{
				state = SourceControlSR.SourceControlDone;
			}

			// The output format is filled with the link's database, its connection name, the
			// action text and the state; a started message opens a General output group, and every
			// other message closes it.
			string message = string.Format(
				CultureInfo.CurrentCulture,
				SourceControlSR.SourceControlOutput,
				this.Controller.GetLinkContext().GetLinkInfo().Database,
				this.Controller.GetLinkContext().GetLinkInfo().ConnectionName,
				SourceControlTextResolver.GetAlgorithmText(action),
				state);

			if (started)
			{
				ServiceManager.Output.StartGroup("General", message, false);
				return;
			}

			ServiceManager.Output.EndGroup("General", message, false);
		}

		#endregion

		#region Committing items

		/// <summary>
		/// Updates the all selected items.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateAllSelectedItems()
		{
			// Saves the ticks of all three lists before the view's BeginUpdate2 call.
			DoUpdateCheckedItemsCollections();
			this.fm.BeginUpdate2();
		}

		#endregion

		#endregion

		public string ShortcutContext
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return "VersionControl"; }
		}

		/// <summary>
		/// The body is empty, so this call registers no handlers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RegisterCommandHandlers(string menu, string group, CommandHandler updateHandler, CommandHandler invokeHandler)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CommandStatus UpdateCommand(ICommand command, object arg)
		{
			// The three handled commands are enabled only while no operation is in progress; any
			// other name is reported as unsupported.
			switch (command.Name)
			{
				case "Refresh":
				case "CommitChanges":
				case "GetLatestChanges":
					command.Enabled = !Controller.GetInProgress();
					return CommandStatus.Supported;
			}

			return CommandStatus.Unsupported;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CommandStatus InvokeCommand(ICommand command, object arg)
		{
			switch (command.Name)
			{
				case "CommitChanges":
					// arg must be a sequence of IDbObject: the cast throws for any other type, and
					// a null arg fails when FillList calls Any on it.
					this.FillList(GetCommitSelection(), (IEnumerable<IDbObject>)arg);
					return CommandStatus.Supported;

				case "GetLatestChanges":
					this.FillList(GetLatestSelection(), (IEnumerable<IDbObject>)arg);
					return CommandStatus.Supported;

				case "Refresh":
					if (!this.Controller.GetInProgress())
					{
						// While an operation runs, Refresh is ignored but still reported as
						// supported; otherwise the controller's RefreshView does the work.
						this.Controller.RefreshView();
					}
					return CommandStatus.Supported;
			}

			return CommandStatus.Unsupported;
		}
	}
}

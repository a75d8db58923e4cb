/*
 * Lists the revisions that touched a set of files in a multi-select grid bound to a BindingList,
 * so filling the list fills the grid. Initialize borrows a client from the client manager, merges
 * the histories of all the files into one list without repeats, newest first, and then returns the
 * client. GetSelectedRevisions reads the user's selection back as revision objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The revisions of a repository that changed the given files (all revisions for a null file),
	/// the latest first: their number, date, user and comment.
	/// </summary>
	public class HistoryView : UserControl, ICommandTarget
	{
		protected readonly GridControl gcRevisions = new GridControl { Name = "gcRevisions", Dock = DockStyle.Fill, MultiSelect = true };
		protected readonly GridView gvRevisions = new GridView();
		/// <summary>Shown while the files of the objects are looked for.</summary>
		protected readonly Label wcGetRevisions = new Label { Name = "wcGetRevisions", Dock = DockStyle.Top, Text = "...", Visible = false };
		/// <summary>
		/// A BindingList raises list-changed events, so the Clear and Add calls in Initialize
		/// refresh the grid without rebinding it.
		/// </summary>
		private readonly BindingList<IRevision> revisions = new BindingList<IRevision>();

		public HistoryView()
		{
			// Each FieldName must equal a property name of the row objects, because the grid binds
			// by that name; a name with no matching property leaves its column empty.
			gvRevisions.Columns.Add(new GridColumn { Name = "colRevision", FieldName = "RevisionId", Caption = VersionControlSR.RevisionColumnId });
			gvRevisions.Columns.Add(new GridColumn { Name = "colDate", FieldName = "Date", Caption = VersionControlSR.RevisionColumnDate });
			gvRevisions.Columns.Add(new GridColumn { Name = "colUser", FieldName = "User", Caption = VersionControlSR.RevisionColumnUser });
			gvRevisions.Columns.Add(new GridColumn { Name = "colComment", FieldName = "Comment", Caption = VersionControlSR.RevisionColumnComment });
			gcRevisions.MainView = gvRevisions;
			gcRevisions.DataSource = revisions;
			// The Fill grid is added before the Top label, so docking places the label first and
			// the grid takes the space left below it.
			Controls.Add(gcRevisions);
			Controls.Add(wcGetRevisions);
		}

		protected IErrorProvider ErrorProvider { get; private set; }

		/// <summary>The revisions shown.</summary>
		public IList<IRevision> Revisions
		{
			get { return revisions; }
		}

		public void SetErrorProvider(IErrorProvider errorProvider)
		{
			ErrorProvider = errorProvider;
		}

		/// <summary>Shows the revisions of the repository that changed the files.</summary>
		protected void Initialize(IRepositoryInfo repository, IEnumerable<string> files, string languageServiceId)
		{
			var manager = ServiceManager.Container.Resolve<IVersionControlClientManager>();
			IVersionControlClient client = manager.GetClient(repository);
			try
			{
				revisions.Clear();
				// The histories of all files are flattened, each RevisionId is kept once, and ids
				// are sorted as integers: histories 3,1 and 3,2 give 3,2,1, and 10 sorts above 9.
				// A non-integer id makes int.Parse throw before any Add, leaving the list empty
				// after Clear.
				foreach (IRevision revision in files.SelectMany(f => client.GetHistory(f)).GroupBy(r => r.RevisionId).Select(g => g.First())
					.OrderByDescending(r => int.Parse(r.RevisionId, System.Globalization.CultureInfo.InvariantCulture)))
					revisions.Add(revision);
			}
			finally
			{
				// Runs even when GetHistory or the parse throws, so every GetClient is matched by
				// a ReleaseClient.
				manager.ReleaseClient(client);
			}
		}

		/// <summary>The selected revisions, the latest first (the oldest first when ascending).</summary>
		protected List<IRevision> GetSelectedRevisions(bool ascending)
		{
			List<IRevision> selected = gvRevisions.GetSelectedRows().Select(h => (IRevision)gvRevisions.GetRow(h)).ToList();
			return ascending ? selected.AsEnumerable().Reverse().ToList() : selected;
		}

		public string ShortcutContext
		{
			get { return "VersionControl"; }
		}

		public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			return CommandStatus.Unsupported;
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			return CommandStatus.Unsupported;
		}

		public void OnDefaultStyleChanged(IVisualStyleService service)
		{
			BackColor = service.GetColor(SkinColors.ContentAreaBackColor);
		}
	}
}

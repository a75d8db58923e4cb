/*
 * Shows a schema comparison as a document: a grid of the compared objects above a side-by-side
 * view of the selected object's two scripts, with a status line on top. StartComparison reads and
 * compares both sides on a background task and posts the outcome to the UI thread. Show then sorts
 * it into result and fills the grid in that same order, which ShowScripts relies on to map the
 * current row to its object. Closing the document cancels the token, so a late outcome is dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison in a document: StartComparison reads the objects of the comparison's two
	/// providers and compares them; the document lists each object with its state, and shows the
	/// scripts of the selected one's two sides.
	/// </summary>
	internal sealed class ComparisonDocument : Document, IComparisonDocument
	{
		private readonly DataGridView objects = new DataGridView
		{
			Name = "objects", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
			SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
		};
		private readonly TextCompareHostControl scripts = new TextCompareHostControl { Name = "scripts", Dock = DockStyle.Fill };
		private readonly Label status = new Label { Name = "status", Dock = DockStyle.Top, Height = 20 };
		private readonly CancellationTokenSource cancellation = new CancellationTokenSource();
		/// <summary>
		/// Row i of the grid shows result[i]; the list starts empty, so ShowScripts shows empty
		/// texts until the first comparison ends.
		/// </summary>
		private IList<IComparisonObject> result = new List<IComparisonObject>();

		public ComparisonDocument(string moniker)
			: base(null, moniker)
		{
			Name = System.IO.Path.GetFileNameWithoutExtension(moniker);
			objects.Columns.Add("Type", "Type");
			objects.Columns.Add("Name", "Name");
			objects.Columns.Add("State", "State");
			objects.SelectionChanged += (s, e) => ShowScripts();
			scripts.Initialize(VersionControl.UIUtils.CreateTextComparerControl(null), null);
			var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(objects);
			split.Panel2.Controls.Add(scripts);
			var control = new UserControl();
			control.Controls.Add(split);
			control.Controls.Add(status);
			RegisterView(new DocumentView("Design", string.Empty, "Compare", "Compare", -1) { Control = control });
		}

		public ISchemaComparison Comparison { get; set; }

		/// <summary>The objects compared, in the order listed.</summary>
		public IList<IComparisonObject> Result
		{
			get { return result; }
		}

		/// <summary>Reads and compares the two sides in the background; the list shows the result when done.</summary>
		public void StartComparison(bool showProgress)
		{
			// The comparison is copied to a local and the UI context is captured here, so this
			// must run on the UI thread, and the background task keeps the comparison that was set
			// at start.
			ISchemaComparison comparison = Comparison;
			SynchronizationContext ui = SynchronizationContext.Current;
			status.Text = CompareSR.ComparisonInProgress;
			CancellationToken token = cancellation.Token;
			// If the token is cancelled before the task starts, the task ends cancelled; either
			// way the continuation posts Show to the UI thread, which handles cancelled and failed
			// tasks.
			Task.Factory.StartNew(() =>
			{
				IDictionary<string, IList<IDbObject>> source = Read(comparison.SourceProvider, comparison.SupportedObjectTypes, token);
				IDictionary<string, IList<IDbObject>> target = Read(comparison.TargetProvider, comparison.SupportedObjectTypes, token);
				return comparison.Compare(source, target, token);
			}, token).ContinueWith(task => ui.Post(state => Show(task), null));
		}

		public override void OnClose()
		{
			cancellation.Cancel();
			base.OnClose();
		}

		/// <summary>The provider's objects of the types, by type.</summary>
		private static IDictionary<string, IList<IDbObject>> Read(IMetadataProvider provider, string[] types, CancellationToken token)
		{
			// Objects of types not asked for are dropped and the rest are grouped by type, so a
			// type with no objects has no key; the provider must be a MetadataProvider or the cast
			// throws.
			return ((MetadataProvider)provider).ReadObjects(ServiceManager.Container, token).Where(o => types.Contains(o.ObjectType))
				.GroupBy(o => o.ObjectType).ToDictionary(g => g.Key, g => (IList<IDbObject>)g.ToList());
		}

		private void Show(Task<IComparisonResult> task)
		{
			if (task.IsCanceled || cancellation.IsCancellationRequested)
				return;
			if (task.IsFaulted)
			{
				// Only the first inner exception is shown in the status line and passed to the
				// handler.
				status.Text = task.Exception.InnerException.Message;
				ServiceManager.HandleExceptionThreadSafe(this, task.Exception.InnerException);
				return;
			}
			var order = SchemaComparison.ObjectTypes.ToList();
			// Objects that differ come first (false sorts before true), then by their type's index
			// in SchemaComparison.ObjectTypes, where a type not listed gets -1 and comes first,
			// then by full name ignoring case; Target stands in when there is no Source.
			result = task.Result.ComparisonObjects.OrderBy(o => o.State == ComparisonState.Equal).ThenBy(o => order.IndexOf((o.Source ?? o.Target).ObjectType))
				.ThenBy(o => (o.Source ?? o.Target).FullName, StringComparer.OrdinalIgnoreCase).ToList();
			objects.Rows.Clear();
			foreach (IComparisonObject item in result)
			{
				IDbObject dbObject = item.Source ?? item.Target;
				objects.Rows.Add(dbObject.ObjectType, string.IsNullOrEmpty(dbObject.SchemaName) ? dbObject.Name : dbObject.SchemaName + "." + dbObject.Name, item.State);
			}
			// The first count is of the objects that are not equal; the second is the result's own
			// EqualCount.
			status.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, CompareSR.ComparisonResult, result.Count(o => o.State != ComparisonState.Equal), task.Result.EqualCount);
			// The first object, a different one when there is any, is selected.
			if (objects.Rows.Count > 0)
				objects.CurrentCell = objects.Rows[0].Cells[0];
			ShowScripts();
		}

		private void ShowScripts()
		{
			// Clearing and refilling the rows also raises SelectionChanged, so the index is
			// checked against result, and a missing or out-of-range row shows empty texts.
			int index = objects.CurrentRow == null ? -1 : objects.CurrentRow.Index;
			IComparisonObject item = index >= 0 && index < result.Count ? result[index] : null;
			scripts.SourceCaption = item == null || item.Source == null ? CompareSR.ObjectDoesNotExist : item.Source.FullName;
			scripts.TargetCaption = item == null || item.Target == null ? CompareSR.ObjectDoesNotExist : item.Target.FullName;
			scripts.CompareControl.SetTexts(item == null || item.Source == null ? string.Empty : item.Source.GetDdlText(Comparison.Options),
				item == null || item.Target == null ? string.Empty : item.Target.GetDdlText(Comparison.Options), Comparison.Options);
			scripts.CompareControl.ShowDifferences = item != null && item.State == ComparisonState.Different;
		}
	}

	/// <summary>Makes the documents of comparisons.</summary>
	internal sealed class ComparisonDocumentFactory : IDocumentFactory
	{
		public Type GetDocumentType(string moniker)
		{
			return typeof(ComparisonDocument);
		}

		public bool IsDocumentViewSupported(string moniker, string viewName)
		{
			// Only the "Design" view, which the document's constructor registers, is supported;
			// the moniker is ignored here and in GetDocumentType.
			return viewName == "Design";
		}

		public IPropertyProvider CreateDocData()
		{
			return new BaseDocData();
		}

		public IDocument CreateDocument(string moniker, ref string targetMoniker, bool doNotCreateData, Encoding encoding, IHierarchy hier, INode node, IPropertyProvider data)
		{
			// The data, encoding, hierarchy and node are ignored; each call makes a new document
			// from the moniker.
			return new ComparisonDocument(moniker);
		}
	}
}

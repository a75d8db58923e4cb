// Stand-in for the DevExpress WinForms suite: XtraTreeList, an unbound tree of nodes with values
// per column, over a TreeView. A node shows its first column's value, the others in brackets; the
// checks of a node and of its children follow each other when recursive checking is on. A column
// edited with a combo box is edited in a combo box under the tree, for the focused node: a change
// raises the editor's EditValueChanged, and PostEditor writes it to the node (CellValueChanged).
// A filter hides the nodes whose find column lacks the text (FilterNode can decide instead).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Columns
{
	/// <summary>
	/// Nodes keep their values in arrays indexed by column position. Each change to the tree
	/// rebuilds the TreeView from scratch, unless BeginUpdate or BeginUnboundLoad holds the update
	/// count above zero. Sync sets a flag while the stub writes to the TreeView and the combo box,
	/// so the select, check and selection events they raise are not taken as user actions.
	/// </summary>
	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool AllowFocus { get; set; } = true;
		public bool FixedWidth { get; set; }
	}

	public class TreeListColumn
	{
		private string fieldName;

		public string Caption { get; set; }
		/// <summary>The name that finds the column's values; its caption unless set.</summary>
		public string FieldName { get { return fieldName ?? Caption; } set { fieldName = value; } }
		public int VisibleIndex { get; set; }
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public RepositoryItem ColumnEdit { get; set; }
	}

	public class TreeListColumnCollection : List<TreeListColumn>
	{
		public TreeListColumn Add()
		{
			var column = new TreeListColumn();
			Add(column);
			return column;
		}
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		internal readonly List<TreeListNode> List = new List<TreeListNode>();

		public int Count { get { return List.Count; } }
		public TreeListNode this[int index] { get { return List[index]; } }
		public IEnumerator<TreeListNode> GetEnumerator() { return List.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class TreeListNode
	{
		private readonly TreeList owner;
		private readonly object[] values;

		internal TreeListNode(TreeList owner, TreeListNode parent, object[] values)
		{
			this.owner = owner;
			ParentNode = parent;
			this.values = values;
			Nodes = new TreeListNodes();
			Visible = true;
		}

		public object Tag { get; set; }
		public TreeListNodes Nodes { get; private set; }
		public TreeListNode ParentNode { get; private set; }
		public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
		public bool Visible { get; set; }
		public CheckState CheckState { get; internal set; }
		internal TreeNode View { get; set; }

		public bool Checked
		{
			get { return CheckState == CheckState.Checked; }
			set { owner.SetNodeCheckState(this, value ? CheckState.Checked : CheckState.Unchecked, owner.OptionsBehavior.AllowRecursiveNodeChecking); }
		}

		/// <summary>The value of a column, given by field name, caption, index or the column itself.</summary>
		public object this[object column]
		{
			get { return GetValue(column); }
			set { SetValue(column, value); }
		}

		public object GetValue(object column)
		{
			int index = owner.IndexOf(column);
			return index < values.Length ? values[index] : null;
		}

		public void SetValue(object column, object value)
		{
			values[owner.IndexOf(column)] = value;
			owner.RefreshNode(this);
		}

		internal object[] Values { get { return values; } }
	}
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
	public class TreeListNodesIterator
	{
		private readonly TreeList owner;

		internal TreeListNodesIterator(TreeList owner)
		{
			this.owner = owner;
		}

		/// <summary>Runs the operation on every node, parents before their children.</summary>
		public void DoOperation(Action<TreeListNode> operation)
		{
			foreach (TreeListNode node in owner.AllNodes().ToList())
				operation(node);
		}

		/// <summary>Runs the operation on the nodes of the collection, not on their children.</summary>
		public void DoLocalOperation(Action<TreeListNode> operation, TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes.ToList())
				operation(node);
		}
	}
}

namespace DevExpress.XtraTreeList
{
	public enum ScrollVisibility { Auto, Never }

	public enum LineStyle { None, Percent50, Solid }

	public enum FindMode { Default, Always }

	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

	public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node)
		{
			Node = node;
		}

		public TreeListNode Node { get; private set; }
	}

	public class CellValueChangedEventArgs : NodeEventArgs
	{
		public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
			: base(node)
		{
			Column = column;
			Value = value;
		}

		public TreeListColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
	{
		public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column)
			: base(node)
		{
			Column = column;
		}

		public TreeListColumn Column { get; private set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	public class FilterNodeEventArgs : NodeEventArgs
	{
		public FilterNodeEventArgs(TreeListNode node)
			: base(node)
		{
		}

		public bool Handled { get; set; }
	}

	public class TreeListOptionsFind
	{
		/// <summary>The field name of the column that the find text is looked for in; "*" for all.</summary>
		public string FindFilterColumns { get; set; } = "*";
		public FindMode FindMode { get; set; }
	}

	public class TreeListOptionsBehavior
	{
		public bool AllowRecursiveNodeChecking { get; set; }
		public bool EnableFiltering { get; set; }
	}

	public class TreeListOptionsView
	{
		private readonly TreeList owner;

		internal TreeListOptionsView(TreeList owner)
		{
			this.owner = owner;
		}

		public bool ShowCheckBoxes
		{
			get { return owner.View.CheckBoxes; }
			set { owner.View.CheckBoxes = value; }
		}

		/// <summary>Held only, like the other lines and indicator settings.</summary>
		public bool ShowColumns { get; set; }
		public bool ShowHorzLines { get; set; }
		public bool ShowIndicator { get; set; }
		public bool ShowVertLines { get; set; }
	}

	public class TreeListAppearanceCollection
	{
		public AppearanceObject FocusedCell { get; } = new AppearanceObject();
	}

	public class TreeList : UserControl, ISupportInitialize
	{
		internal readonly TreeView View = new TreeView { Name = "nodes", Dock = DockStyle.Fill, HideSelection = false };
		private readonly ComboBox editor = new ComboBox { Name = "editor", Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList, Visible = false };
		private TreeListNode focusedNode;
		private int updating;
		private bool syncing;

		public TreeList()
		{
			Columns = new TreeListColumnCollection();
			Nodes = new TreeListNodes();
			NodesIterator = new TreeListNodesIterator(this);
			OptionsView = new TreeListOptionsView(this);
			Controls.Add(View);
			Controls.Add(editor);
			View.AfterSelect += (s, e) => { if (!syncing) FocusedNode = (TreeListNode)e.Node.Tag; };
			View.AfterCheck += View_AfterCheck;
			editor.SelectedIndexChanged += (s, e) =>
			{
				RepositoryItem item = EditColumn == null ? null : EditColumn.ColumnEdit;
				if (!syncing && item != null)
					item.OnEditValueChanged(editor);
			};
		}

		public event NodeEventHandler AfterFocusNode;
		public event NodeEventHandler AfterCheckNode;
		public event CellValueChangedEventHandler CellValueChanged;
		public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
		public event FilterNodeEventHandler FilterNode;

		public TreeListColumnCollection Columns { get; private set; }
		public TreeListNodes Nodes { get; private set; }
		public TreeListNodesIterator NodesIterator { get; private set; }
		public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
		public TreeListOptionsView OptionsView { get; private set; }
		public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
		/// <summary>Held only, like the tree lines' style.</summary>
		public ScrollVisibility HorzScrollVisibility { get; set; }
		public LineStyle TreeLineStyle { get; set; }

		public TreeListNode FocusedNode
		{
			get { return focusedNode; }
			set
			{
				if (value == focusedNode)
					return;
				focusedNode = value;
				Sync(() =>
				{
					View.SelectedNode = value == null ? null : value.View;
					LoadEditor();
				});
				if (value != null)
					AfterFocusNode?.Invoke(this, new NodeEventArgs(value));
			}
		}

		/// <summary>Scrolls to the first node when set to 0.</summary>
		public int TopVisibleNodeIndex
		{
			// The getter always returns 0 in this stub, and the setter acts only on 0, whereas
			// DevExpress reports and scrolls to the actual top visible node index.
			get { return 0; }
			set
			{
				if (value == 0 && View.Nodes.Count > 0)
					View.TopNode = View.Nodes[0];
			}
		}

		/// <summary>The column edited in the combo box under the tree.</summary>
		private TreeListColumn EditColumn
		{
			get { return Columns.FirstOrDefault(c => c.ColumnEdit is RepositoryItemComboBox && c.OptionsColumn.AllowEdit); }
		}

		/// <summary>
		/// BeginInit and EndInit do nothing here, and neither does BestFitColumns, which in
		/// DevExpress resizes columns to fit their contents.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }
		public void BeginUpdate() { updating++; }
		public void EndUpdate() { if (--updating == 0) Rebuild(); }
		public void BeginUnboundLoad() { BeginUpdate(); }
		public void EndUnboundLoad() { EndUpdate(); }
		public void ExpandAll() { View.ExpandAll(); }
		/// <summary>Held only: the tree sizes its single column itself.</summary>
		public void BestFitColumns(bool applyAutoWidth) { }

		public TreeListNode AppendNode(object[] values, TreeListNode parentNode)
		{
			var node = new TreeListNode(this, parentNode, values.ToArray());
			(parentNode == null ? Nodes : parentNode.Nodes).List.Add(node);
			if (updating == 0)
				Rebuild();
			return node;
		}

		public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive)
		{
			node.CheckState = state;
			if (recursive)
			{
				foreach (TreeListNode child in Descendants(node))
					child.CheckState = state;
				for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
				{
					var states = parent.Nodes.Select(n => n.CheckState).Distinct().ToList();
					parent.CheckState = states.Count == 1 ? states[0] : CheckState.Indeterminate;
				}
			}
			SyncChecks();
		}

		public void CheckAll() { SetAll(CheckState.Checked); }
		public void UncheckAll() { SetAll(CheckState.Unchecked); }

		/// <summary>Writes the combo box's value to the focused node.</summary>
		public void PostEditor()
		{
			TreeListColumn column = EditColumn;
			if (focusedNode == null || column == null)
				return;
			object value = editor.SelectedItem;
			if (Equals(focusedNode[column], value))
				return;
			focusedNode[column] = value;
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(focusedNode, column, value));
		}

		/// <summary>Filters the nodes by the find text; returns how many it leaves shown.</summary>
		public int ApplyFindFilter(string text)
		{
			int count = 0;
			foreach (TreeListNode node in AllNodes())
			{
				var e = new FilterNodeEventArgs(node);
				FilterNode?.Invoke(this, e);
				if (e.Handled)
					continue;
				node.Visible = string.IsNullOrEmpty(text) || FindColumns().Any(c => Convert.ToString(node[c]).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
				if (node.Visible)
					count++;
			}
			Rebuild();
			return count;
		}

		internal int IndexOf(object column)
		{
			if (column is int)
				return (int)column;
			var treeListColumn = column as TreeListColumn ?? Columns.FirstOrDefault(c => c.FieldName == (string)column || c.Caption == (string)column);
			int index = Columns.IndexOf(treeListColumn);
			if (index < 0)
				throw new ArgumentException("No column " + column);
			return index;
		}

		internal IEnumerable<TreeListNode> AllNodes()
		{
			return Nodes.SelectMany(n => new[] { n }.Concat(Descendants(n)));
		}

		internal void RefreshNode(TreeListNode node)
		{
			if (node.View != null)
				node.View.Text = NodeText(node);
			if (node == focusedNode)
				Sync(LoadEditor);
		}

		private static IEnumerable<TreeListNode> Descendants(TreeListNode node)
		{
			return node.Nodes.SelectMany(n => new[] { n }.Concat(Descendants(n)));
		}

		private IEnumerable<TreeListColumn> FindColumns()
		{
			return OptionsFind.FindFilterColumns == "*" ? Columns : Columns.Where(c => c.FieldName == OptionsFind.FindFilterColumns);
		}

		private void SetAll(CheckState state)
		{
			foreach (TreeListNode node in AllNodes())
				node.CheckState = state;
			SyncChecks();
		}

		private void View_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (syncing)
				return;
			var node = (TreeListNode)e.Node.Tag;
			SetNodeCheckState(node, e.Node.Checked ? CheckState.Checked : CheckState.Unchecked, OptionsBehavior.AllowRecursiveNodeChecking);
			AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
		}

		private string NodeText(TreeListNode node)
		{
			var texts = new List<string>();
			for (int i = 0; i < Columns.Count; i++)
			{
				object value = node.GetValue(i);
				var combo = Columns[i].ColumnEdit as RepositoryItemComboBox;
				texts.Add(value == null && combo != null ? combo.NullText : Convert.ToString(value));
			}
			return texts.Count < 2 ? texts.FirstOrDefault() : texts[0] + "  [" + string.Join("] [", texts.Skip(1)) + "]";
		}

		private void LoadEditor()
		{
			TreeListColumn column = EditColumn;
			editor.Visible = column != null;
			if (column == null)
				return;
			editor.Items.Clear();
			editor.Items.AddRange(((RepositoryItemComboBox)column.ColumnEdit).Items.ToArray());
			editor.SelectedItem = focusedNode == null ? null : focusedNode[column];
			editor.Enabled = focusedNode != null;
		}

		private void SyncChecks()
		{
			Sync(() =>
			{
				foreach (TreeListNode node in AllNodes())
					if (node.View != null)
						node.View.Checked = node.CheckState == CheckState.Checked;
			});
		}

		private void Rebuild()
		{
			Sync(() =>
			{
				View.BeginUpdate();
				View.Nodes.Clear();
				Add(View.Nodes, Nodes);
				View.ExpandAll();
				View.EndUpdate();
				View.SelectedNode = focusedNode == null ? null : focusedNode.View;
				LoadEditor();
			});
		}

		private void Add(TreeNodeCollection views, TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				node.View = null;
				if (!node.Visible)
					continue;
				node.View = new TreeNode(NodeText(node)) { Tag = node, Checked = node.CheckState == CheckState.Checked };
				// NodeCellStyle is raised once per node, for the first column only, and only the
				// appearance's font is applied, whereas DevExpress raises it for every cell and
				// uses the appearance's colors as well.
				var style = new GetCustomNodeCellStyleEventArgs(node, Columns.FirstOrDefault());
				NodeCellStyle?.Invoke(this, style);
				if (style.Appearance.Font != Control.DefaultFont)
					node.View.NodeFont = style.Appearance.Font;
				views.Add(node.View);
				Add(node.View.Nodes, node.Nodes);
			}
		}

		private void Sync(Action action)
		{
			bool was = syncing;
			syncing = true;
			try
			{
				action();
			}
			finally
			{
				syncing = was;
			}
		}
	}
}

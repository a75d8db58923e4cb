// Stand-in for the maker's IDE shell framework (Devart.Shell): the object trees (hierarchies) of
// the connections and their nodes.
namespace Devart.Shell
{
	/// <summary>The objects of a connection as a tree.</summary>
	public interface IHierarchy
	{
		/// <summary>Drops the object, after asking the user when confirm is true; false when the user says no.</summary>
		bool DeleteObject(object dbObject, bool confirm);
		/// <summary>The node of the path, expanded down to it; null when the tree has no such node.</summary>
		INode ExpandPath(string path, bool select, bool expand, bool load);
		/// <summary>Shows the node's state (its image, its link) again.</summary>
		void UpdateNodeStatus(INode node);
		/// <summary>The window that shows the tree, if any.</summary>
		IHierarchyWindow HierarchyWindow { get; }
	}

	public interface INode
	{
		IHierarchy ParentHierarchy { get; }
		INode ParentNode { get; }
		/// <summary>What the node shows: an object, a collection of objects ...</summary>
		object NodeObject { get; }
	}

	public interface IHierarchyWindow
	{
		void SelectNode(INode node, bool activate);
		void ExpandNode(INode node);
	}
}

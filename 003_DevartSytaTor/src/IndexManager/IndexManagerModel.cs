using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// What a fragmented index needs.
	/// </summary>
	enum IndexActionType
	{
		None,
		Rebuild,
		Reorganize
	}

	/// <summary>
	/// The database (and, when given, the parent object and its selected indexes) that the index
	/// manager analyses, on one connection.
	/// </summary>
	interface IIndexManagerLink
	{
		Guid Provider { get; }
		IDataConnectionSupport Connection { get; }
		string DatabaseName { get; }
		/// <summary>The object whose indexes are analysed, e.g. "dbo.Orders"; empty for the whole database.</summary>
		string ParentFullName { get; }
		IEnumerable<string> SelectedObjects { get; }
	}

	class IndexManagerLink : IIndexManagerLink
	{
		public IndexManagerLink(Guid provider, IDataConnectionSupport connection, string databaseName, string parentFullName, IEnumerable<string> selectedObjects)
		{
			Provider = provider;
			Connection = connection;
			DatabaseName = databaseName;
			ParentFullName = parentFullName;
			SelectedObjects = selectedObjects;
		}

		public Guid Provider { get; private set; }
		public IDataConnectionSupport Connection { get; private set; }
		public string DatabaseName { get; private set; }
		public string ParentFullName { get; private set; }
		public IEnumerable<string> SelectedObjects { get; private set; }
	}

	/// <summary>
	/// The indexes found by the last refresh, sorted by the options into those that need a rebuild
	/// or a reorganize and those that need nothing.
	/// </summary>
	class IndexManagerModel
	{
		private List<IndexItem> items = new List<IndexItem>();

		public IIndexManagerLink Link { get; set; }
		public IndexManagerOptions Options { get; set; }

		public IEnumerable<IndexItem> ActionRequiredObjects
		{
			get { return items.Where(item => item.ActionType != IndexActionType.None); }
		}

		public IEnumerable<IndexItem> NoActionRequiredObjects
		{
			get { return items.Where(item => item.ActionType == IndexActionType.None); }
		}

		/// <summary>Replaces the items, giving each the action its page count and fragmentation call for.</summary>
		public void SetItems(IEnumerable<IndexItem> indexItems)
		{
			var list = indexItems.ToList();
			foreach (IndexItem item in list)
			{
				item.ActionType = GetActionType(item);
			}
			items = list;
		}

		/// <summary>
		/// An index under the minimum size needs nothing; a larger one is rebuilt from the rebuild
		/// threshold on and reorganized from the reorganize threshold on.
		/// </summary>
		IndexActionType GetActionType(IndexItem item)
		{
			if (item.PageCount < Options.MinimumIndexSize)
			{
				return IndexActionType.None;
			}
			if (item.Fragmentation >= Options.RebuildThreshold)
			{
				return IndexActionType.Rebuild;
			}
			return item.Fragmentation >= Options.ReorganizeThreshold ? IndexActionType.Reorganize : IndexActionType.None;
		}
	}

	/// <summary>
	/// What the index manager's tasks share: the container, the model and whom they report to.
	/// </summary>
	class IndexManagerProperties
	{
		public IndexManagerProperties(IIocContainer container, IndexManagerModel model)
		{
			Container = container;
			Model = model;
		}

		public IIocContainer Container { get; private set; }
		public IndexManagerModel Model { get; private set; }
		public IErrorProvider ErrorProvider { get; set; }
		public IProgressListener ProgressListener { get; set; }
	}
}

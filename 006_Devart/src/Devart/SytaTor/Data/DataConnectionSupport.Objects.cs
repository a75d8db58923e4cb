using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor
{
	/// <summary>
	/// The objects of a connection: made by type and name, shown with images, dropped through its hierarchy.
	/// </summary>
	public partial interface IDataConnectionSupport
	{
		IDbObjectNodeFactory DbObjectNodeFactory { get; }
		IHierarchy Hierarchy { get; }
		IDbObjectFactory Factory { get; }
		/// <summary>
		/// The object of the first type with the name (a full name when isFullName), held by an object
		/// of the owner type when one is given; read from the catalog when describe, and checked to
		/// exist when mustExist.
		/// </summary>
		IDbObject CreateObjectByType(string name, bool isFullName, bool describe, bool mustExist, string ownerType, params string[] types);
		/// <summary>Opens the connection for a background operation, on its thread.</summary>
		void OpenFromAsyncOperation(AsyncUIOperation operation);
	}

	public interface IDbObjectNodeFactory
	{
		/// <summary>The index in the shell's image list of the image of an object type.</summary>
		int GetNodeImageIndex(string objectType);
	}

	public interface IDbObjectFactory
	{
		/// <summary>The editor factory that opens the objects of the connection.</summary>
		Guid ObjectEditorFactoryId { get; }
	}

	internal sealed partial class DataConnectionSupport
	{
		private static readonly Regex NamePart = new Regex(@"\[((?:[^\]]|\]\])*)\]|([^.]+)");
		private DbObjectHierarchy hierarchy;

		public IDbObjectNodeFactory DbObjectNodeFactory => DbObjectNodeImages.Instance;
		public IHierarchy Hierarchy => hierarchy ?? (hierarchy = new DbObjectHierarchy());
		public IDbObjectFactory Factory => ObjectEditorFactory.Instance;

		public IDbObject CreateObjectByType(string name, bool isFullName, bool describe, bool mustExist, string ownerType, params string[] types)
		{
			List<string> parts = isFullName ? NamePart.Matches(name).Cast<Match>()
				.Select(m => m.Groups[1].Success ? m.Groups[1].Value.Replace("]]", "]") : m.Groups[2].Value).ToList()
				: new List<string> { Database, name };
			DbObject owner = ownerType == null ? null : DbObject.Create(this, ownerType, parts.Take(parts.Count - 1).ToList(), null);
			DbObject dbObject = DbObject.Create(this, types[0], parts, owner);
			if (describe || mustExist)
				dbObject.Describe(false, null);
			if (mustExist && !dbObject.Exists)
				throw new InvalidOperationException(string.Format(DbErrorsRes.ObjectNotExists, dbObject.FullName));
			return dbObject;
		}

		public void OpenFromAsyncOperation(AsyncUIOperation operation)
		{
			Open();
		}
	}

	/// <summary>
	/// The images of the object types: each type its own image of the shell's list.
	/// </summary>
	internal sealed class DbObjectNodeImages : IDbObjectNodeFactory
	{
		private const int FirstImageId = 20000;
		internal static readonly DbObjectNodeImages Instance = new DbObjectNodeImages();
		private readonly List<string> types = new List<string>();

		public int GetNodeImageIndex(string objectType)
		{
			return ServiceManager.Images.GetImageIndex(GetImageId(objectType));
		}

		/// <summary>The id of the type's image.</summary>
		public int GetImageId(string objectType)
		{
			lock (types)
			{
				int index = types.IndexOf(objectType);
				if (index < 0)
				{
					types.Add(objectType);
					index = types.Count - 1;
				}
				return FirstImageId + index;
			}
		}
	}

	/// <summary>
	/// The objects of a connection. There's no database explorer, so no tree shows them: nothing
	/// expands, and dropping goes straight to the server.
	/// </summary>
	internal sealed class DbObjectHierarchy : IHierarchy
	{
		public IHierarchyWindow HierarchyWindow => null;

		public INode ExpandPath(string path, bool select, bool expand, bool load)
		{
			return null;
		}

		public void UpdateNodeStatus(INode node)
		{
		}

		public bool DeleteObject(object value, bool confirm)
		{
			var dbObject = (IDbObject)value;
			if (confirm && !ServiceManager.Messages.AskQuestion(null, string.Format(DbStringsRes.ConfirmDropObject, dbObject.FullName)))
				return false;
			((DbObject)dbObject).Drop();
			return true;
		}
	}
}

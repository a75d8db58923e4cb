using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor
{
	/// <summary>Turns models into the objects of their connection.</summary>
	public interface IDbObjectTransformer
	{
		IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation);
		/// <summary>The UID of the model that a reader of whole sources reads the object into.</summary>
		string GenerateUid(IIocContainer container, IDbObject dbObject);
	}

	/// <summary>
	/// The object of a model is named by the names of the model and of the models that hold it: one
	/// read from a file is its script, one of a server is the one its server location's connection
	/// makes by its type and full name; any other (a folder's database) stands for its names only.
	/// </summary>
	internal sealed class DbObjectTransformer : IDbObjectTransformer
	{
		public IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation)
		{
			var names = new List<string> { model.Name };
			for (IDbObjectReference parent = model.Parent; parent != null && parent.Type != DbObjectType.Server; parent = parent.Parent)
				names.Insert(0, parent.Name);
			var objectModel = model as DbObjectModel;
			if (objectModel != null && objectModel.Script != null)
				return DbObject.FromScript(model.Type.ToString(), names, objectModel.Script, model.Location.Moniker, objectModel.IsSystem);
			var server = model.Location as IServerLocation;
			IDbObject dbObject;
			if (server == null)
				dbObject = DbObject.Create(null, model.Type.ToString(), names, null);
			else
			{
				ISchemaObjectNameConverter converter = container.Resolve<ISchemaObjectNameConverter>();
				string fullName = converter.Build(names.Select(n => converter.Validate(n, ValidateOptions.ObjectName)).ToArray());
				dbObject = server.Connection.CreateObjectByType(fullName, true, false, false, null, model.Type.ToString());
			}
			if (objectModel != null && objectModel.IsSystem && dbObject is DbObject)
				((DbObject)dbObject).IsSystem = true;
			return dbObject;
		}

		public string GenerateUid(IIocContainer container, IDbObject dbObject)
		{
			return Uid(dbObject.ObjectType, dbObject.SchemaName, dbObject.Name);
		}

		/// <summary>The UID of an object by its type, schema (null for none) and name.</summary>
		internal static string Uid(string type, string schema, string name)
		{
			return (type + ":" + (schema == null ? string.Empty : schema + ".") + name).ToLowerInvariant();
		}
	}
}

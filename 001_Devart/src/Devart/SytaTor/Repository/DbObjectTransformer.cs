using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor
{
	/// <summary>Turns models into the objects of their connection.</summary>
	public interface IDbObjectTransformer
	{
		IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation);
	}

	/// <summary>The object of a model is the one its server location's connection makes by its type and full name.</summary>
	internal sealed class DbObjectTransformer : IDbObjectTransformer
	{
		public IDbObject ToDbObjectFromModel(IIocContainer container, IDbObjectModel model, IServerInformation serverInformation)
		{
			var names = new List<string> { model.Name };
			for (IDbObjectReference parent = model.Parent; parent != null && parent.Type != DbObjectType.Server; parent = parent.Parent)
				names.Insert(0, parent.Name);
			ISchemaObjectNameConverter converter = container.Resolve<ISchemaObjectNameConverter>();
			string fullName = converter.Build(names.Select(n => converter.Validate(n, ValidateOptions.ObjectName)).ToArray());
			return ((IServerLocation)model.Location).Connection.CreateObjectByType(fullName, true, false, false, null, model.Type.ToString());
		}
	}
}

using Devart.Shell;
using Branding;

namespace Devart.SytaTor.Studio
{
	/// <summary>
	/// Marked for discovery so the container builder gets this module's registrations.
	/// </summary>
	[IocRegistration]
	public class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			// Registers the SQL Server product info as the single shared IProductInfo instance.
			builder.RegisterSingletone<ProductInfoBranding, IProductInfo>();
			// The user's connections, the explorer's current one, and a connection support per request.
			builder.RegisterSingletone<DataConnectionService, IDataConnectionService>();
			builder.RegisterSingletone<ExplorerService, IExplorerService>();
			builder.Register<DataConnectionSupport, IDataConnectionSupport>();
		}
	}
}

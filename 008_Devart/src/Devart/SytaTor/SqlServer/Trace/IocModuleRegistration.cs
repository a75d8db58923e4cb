/*
 * Registers the profiler wizard class with the IoC container builder as an IWizard under the key
 * "ServerTraceWizard", which Module.ShowWizard later resolves.
 */
using Devart.Data.SqlServer;
using System.Windows.Forms;
using Devart.Shell.Utils;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.SqlServer.Trace
{
	public class IocModuleRegistration : Devart.Shell.IIocModuleRegistration
	{
		public void Register(Devart.Shell.IIocContainerBuilder builder)
		{
			builder.Register<SqlTraceWizards.ProfilerWizard, IWizard>("ServerTraceWizard");
		}
	}
}

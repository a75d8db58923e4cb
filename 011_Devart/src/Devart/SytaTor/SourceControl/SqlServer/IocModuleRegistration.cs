/*
 * Binds this module's options and system-object remover implementations to their interfaces in the
 * shell's container builder.
 */
namespace Devart.SytaTor.SourceControl.SqlServer
{
	#region Namespaces

    using Devart.Shell;
    using SystemObjectRemovers;
    using OptionsDefaults;

	#endregion

	public class IocModuleRegistration : Devart.Shell.IIocModuleRegistration
	{
		public void Register(Devart.Shell.IIocContainerBuilder builder)
		{
			// SourceControlOptions resolves IComparisonService in its constructor, so that service
			// must be resolvable then.
			builder.Register<SourceControlOptions, ISourceControlOptions>();
			builder.RegisterSingletone<SystemObjectRemover, ISystemObjectRemover>();
		}
	}
}

/*
 * Registers this module's services with the container builder that the shell passes in.
 */
using Devart.Shell;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.SqlSearch.SqlServer
{
    /// <summary>
    /// IocModuleRegistration
    /// </summary>
    class IocModuleRegistration : IIocModuleRegistration
    {
        /// <summary>
        /// IIocModuleRegistration implementation
        /// </summary>
        public void Register(IIocContainerBuilder builder)
        {
            // Binds SqlObjectFindProvider as the implementation resolved for
            // IDbObjectFindProvider.
            builder.RegisterSingletone<SqlObjectFindProvider, IDbObjectFindProvider>();
        }
    }
}

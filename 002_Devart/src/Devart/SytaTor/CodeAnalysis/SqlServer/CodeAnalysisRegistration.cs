using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis.SqlServer
{
    /// <summary>
    /// Registers the profile and the T-SQL syntax tree builder that code analysis resolves.
    /// </summary>
    internal class CodeAnalysisRegistration : IIocModuleRegistration
    {
        public void Register(IIocContainerBuilder builder)
        {
            builder.Register<CodeAnalysisProfile, CodeAnalysisProfile>();
            builder.Register<SqlSyntaxTreeBuilder, ISyntaxTreeBuilder>();
        }
    }
}

using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace ShortcutSchemes.SqlNavigator
{
    /// <summary>
    /// SQL Navigator scheme.
    /// </summary>
	[ShortcutScheme("SqlNavigator")]
	internal class SqlNavigatorShortcutScheme : IShortcutSchemeComponent
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Stream GetScheme()
        {
	        // The stream is looked up as "SytaTorSql.SqlNavigator.shs" in the assembly defining
	        // Devart.SytaTor.SR, so the name must match exactly.
	        return AssemblyUtils.FindResource(typeof(Devart.SytaTor.SR).Assembly, "SytaTorSql." + "SqlNavigator.shs");
		}		
	}
}

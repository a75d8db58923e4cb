using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace ShortcutSchemes.OracleSqlDeveloper
{
    /// <summary>
    /// Oracle SQL Developer scheme.
    /// </summary>
	[ShortcutScheme("OracleSqlDeveloper")]
	internal class OracleSqlDeveloperShortcutScheme : IShortcutSchemeComponent
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public Stream GetScheme()
        {
	        // The stream comes from the resource "SytaTorSql.OracleSqlDeveloper.shs" in the
	        // assembly defining Devart.SytaTor.SR, so the name must match exactly.
	        return AssemblyUtils.FindResource(typeof(Devart.SytaTor.SR).Assembly, "SytaTorSql." + "OracleSqlDeveloper.shs");
		}		
	}
}

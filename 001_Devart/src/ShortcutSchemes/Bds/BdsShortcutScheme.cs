using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace ShortcutSchemes.Bds
{
	/// <summary>
    /// BDS shortcut scheme.
    /// </summary>
	[ShortcutScheme("BDS")]
	internal class BdsShortcutScheme : IShortcutSchemeComponent
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public Stream GetScheme()
        {
	        // The stream is looked up by the full resource name "SytaTorSql.BDS.shs" in the
	        // assembly that defines Devart.SytaTor.SR.
	        return AssemblyUtils.FindResource(typeof(Devart.SytaTor.SR).Assembly, "SytaTorSql." + "BDS.shs");
		}		
	}
}

// Stands in for the obfuscator's runtime (Core.Bootstrapper): its start hook; with nothing hidden
// to set up, it does nothing.
namespace Core
{
	public static class Bootstrapper
	{
		public static void SLV0fFIsptsZtjvFft17()
		{
		}
	}
}

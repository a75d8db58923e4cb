// Stands in for the obfuscator's runtime (FeatureTable.FeatureLookup): it decodes nothing and
// holds no feature names, so every hidden name stays empty.
namespace FeatureTable
{
	public static class FeatureLookup
	{
		public static string GetFeature(int id) => string.Empty;
	}
}

// Stands in for the obfuscator's runtime (StringLookup): it decodes nothing and holds no strings,
// so every hidden string stays empty.
public static class StringLookup
{
	public static string GetString(int id) => string.Empty;
}

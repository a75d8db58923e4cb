/*
 * Keeps fixed GUIDs for source control features such as commit, checkout, revert, shelve, diff and
 * update, plus one for find-object results.
 */
namespace FeatureIdentifiers
{
	#region Namespaces

	using System;

	#endregion

	internal static class FeatureIds
	{
		public static readonly Guid FeatureIdCommit = new Guid("{FCED07FC-A915-41FC-921C-1CF036D5098E}");
		public static readonly Guid FeatureIdCheckout = new Guid("{DAF1E166-7DC0-453A-B77C-511B92EB5704}");
		public static readonly Guid FindObjectResults = new Guid("{CCC0BF73-1F10-4D00-8406-F3172A75A6E0}");
		public static readonly Guid FeatureIdRevert = new Guid("{B40D5583-8019-491C-B9F3-C558019EA512}");
		public static readonly Guid FeatureIdShelve = new Guid("{EDB2F463-F3FA-41F1-A9BF-0B58F27F61B8}");
		public static readonly Guid FeatureIdDiff = new Guid("{5AA2000E-7B79-405B-BDAC-A42D6C52097F}");
		/// <summary>
		/// Guid parsing ignores hex case, so these lowercase digits give the same value as
		/// uppercase.
		/// </summary>
		public static readonly Guid FeatureIdUpdate = new Guid("{BA220613-7F54-47fd-8AA0-BCAE606AC35D}");
	}
}

/*
 * Holds fixed GUIDs that identify components by area, such as logging, versioning, branching,
 * merging and locking; each one is parsed once, when the class is first used.
 */
namespace ComponentIdentifiers
{
	#region Namespaces

	using System;

	#endregion

	internal static class ComponentIds
	{
		/// <summary>
		/// The Guid constructor accepts the braced form; a malformed string here would throw during
		/// type initialization and make every field unusable.
		/// </summary>
		public static readonly Guid ComponentIdLogging = new Guid("{140332AC-184E-4E86-886A-2ED9F781FBC4}");
		public static readonly Guid ComponentIdVersioning = new Guid("{F9AE8807-DBEF-43D0-B37B-529B0755A07E}");
		public static readonly Guid ComponentIdBranching = new Guid("{9339E672-35F0-4C1A-BAC8-15BDC5A577DE}");
		public static readonly Guid ComponentIdMerging = new Guid("{7D715AA7-FB3E-4E04-A730-69FDF4DCB712}");
		public static readonly Guid ComponentIdHistory = new Guid("{B3DB8493-A924-43D4-9CB4-13B14A0ED590}");
		public static readonly Guid ComponentIdLocking = new Guid("{FFECD583-39E8-460E-9240-338020B6C2ED}");
		public static readonly Guid ComponentIdStaging = new Guid("{ABABDC91-931C-4B19-A733-F0BF623CD612}");
		public static readonly Guid ComponentIdRepository = new Guid("{AFC0791C-B2AD-45DE-834B-E0CA2B6A4C8C}");
	}
}

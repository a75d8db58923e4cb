/*
 * Declares identifier tables as static members of two internal static classes: one holds only Guid
 * values, and the other holds both short string names and Guid values. Each Guid is parsed from a
 * braced hexadecimal string when its class is first initialized. Nothing here reads or changes
 * them afterwards.
 */
#region Using directives

using System;

#endregion

namespace Devart.Shell
{
	/// <summary>
	/// Each field is static readonly rather than const because C# does not allow a const Guid. The
	/// value is fixed once the static initializer has run, and a malformed string would make that
	/// initializer throw, so the first access to any member of the class would fail.
	/// </summary>
	internal static class ToolWindows
	{
		public static readonly Guid StartPage        = new Guid("{22FAD0BA-CC6D-49EE-9C0C-0A12BA977E93}");
		public static readonly Guid Output           = new Guid("{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}");
		public static readonly Guid Outline          = new Guid("{25F7E850-FFA1-11D0-B63F-00A0C922E851}");
		public static readonly Guid PropertyBrowser  = new Guid("{EEFA5220-E298-11D0-8F78-00A0C9110057}");
		public static readonly Guid ErrorList        = new Guid("{D78612C7-9962-4B83-95D9-268046DAD23A}");

		public static readonly Guid FindReplace        = new Guid("{6B756468-B215-4468-8EEC-53A50F1E4FED}");
		public static readonly Guid FindResults        = new Guid("{EE938E4B-A05F-41CE-AA85-35B9636AD8C5}");
		public static readonly Guid Explorer           = new Guid("{FCED07FC-A915-41FC-921C-1CF036D5098E}");
		public static readonly Guid FindObject         = new Guid("{DAF1E166-7DC0-453A-B77C-511B92EB5704}");
		public static readonly Guid FindObjectResults  = new Guid("{CCC0BF73-1F10-4D00-8406-F3172A75A6E0}");
		public static readonly Guid SqlSearch          = new Guid("{B40D5583-8019-491C-B9F3-C558019EA512}");
		public static readonly Guid DynamicHelp        = new Guid("{EDB2F463-F3FA-41F1-A9BF-0B58F27F61B8}");
		public static readonly Guid Summary            = new Guid("{5AA2000E-7B79-405B-BDAC-A42D6C52097F}");
		/// <summary>
		/// Guid parsing ignores the case of hex letters, so the lowercase group here gives the same
		/// value as it would if written in capitals.
		/// </summary>
		public static readonly Guid DataSource         = new Guid("{BA220613-7F54-47fd-8AA0-BCAE606AC35D}");
		public static readonly Guid TestManager        = new Guid("{3C4D9E1A-6B2F-4E0A-9D71-5A8C2E4F1B36}");
		public static readonly Guid TestResults        = new Guid("{8E2B7F40-1D5C-4A93-B6E8-0F3A9C7D2E51}");

	}

	internal static class UIContexts
	{
		/// <summary>
		/// These are const strings, so their values are copied into each place that uses them at
		/// compile time, and changing one needs every such place to be rebuilt.
		/// </summary>
		public const string Sql        = "Sql";
		public const string Query      = "Query";
		public const string Profiler   = "Profiler";
		public const string Code       = "Code";
		public const string Table      = "Table";
        public const string CodeObject = "CodeObject";
        public const string Compare    = "Compare";
        public const string TextEditor = "TextEditor";

		public static readonly Guid SqlID        = new Guid("{140332AC-184E-4E86-886A-2ED9F781FBC4}");
		public static readonly Guid ProfilerID   = new Guid("{F9AE8807-DBEF-43D0-B37B-529B0755A07E}");
		public static readonly Guid QueryID      = new Guid("{9339E672-35F0-4C1A-BAC8-15BDC5A577DE}");
		public static readonly Guid TableID      = new Guid("{7D715AA7-FB3E-4E04-A730-69FDF4DCB712}");
		public static readonly Guid CodeID       = new Guid("{B3DB8493-A924-43D4-9CB4-13B14A0ED590}");
        public static readonly Guid CompareID    = new Guid("{FFECD583-39E8-460E-9240-338020B6C2ED}");
        public static readonly Guid CodeObjectID = new Guid("{ABABDC91-931C-4b19-A733-F0BF623CD612}");
        public static readonly Guid TextEditorID = new Guid("{AFC0791C-B2AD-45DE-834B-E0CA2B6A4C8C}");


	}

}

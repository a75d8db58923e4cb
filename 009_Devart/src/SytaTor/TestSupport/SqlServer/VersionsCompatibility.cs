/*
 * Loads a framework version and a list of compatible version ranges from XML, then tells whether a
 * given version falls inside any of those ranges. LoadFromStream reads FrameworkVersion and each
 * child of the Versions element, AddRange turns each entry into a VersionRange, and IsCompatible
 * tests a version against every range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Devart.SytaTor.TestSupport.SqlServer
{
	class VersionsCompatibility
	{
		private const string SupportDataTag = "SupportData";
		private const string VersionsTag = "Versions";
		private const string FrameworkVersionTag = "FrameworkVersion";

		class VersionRange
		{
			public VersionRange(bool includeStart, Version startVersion, bool includeEnd, Version endVersion)
			{
				this.IncludeStart = includeStart;
				this.StartVersion = startVersion;
				this.IncludeEnd = includeEnd;
				this.EndVersion = endVersion;
			}

			public bool IncludeStart { get; private set; }

      public Version StartVersion { get; private set; }

			public bool IncludeEnd { get; private set; }

			public Version EndVersion { get; private set; }
		}

		private List<VersionRange> ranges = new List<VersionRange>();

		public Version FrameworkVersion { get; private set; }

		public void LoadFromStream(Stream stream)
		{
			XDocument document = XDocument.Load(stream);
			this.FrameworkVersion = Version.Parse(document.Root.Element(FrameworkVersionTag).Value);

			foreach (var node in document.Root.Element(VersionsTag).Elements())
			{
				string s = node.Value.Trim();
				// An entry such as "[1.0,2.0)" gives two segments; an entry with no segments or
				// more than two is skipped.
				string[] segments = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (segments.Length == 1)
				{
					AddRange(segments[0], segments[0]);
				}
				else if (segments.Length == 2)
				{
					AddRange(segments[0], segments[1]);
				}
			}
		}

		public bool IsCompatible(Version version)
		{
			return this.ranges.Exists(range =>
				{
          // For [1.0,2.0): 1.0 equals the start, so IncludeStart decides and returns true; 2.0
          // equals the end, so it returns false; 1.5 is strictly between, so it returns true.
          int startResult = range.StartVersion.CompareTo(version);
          if (startResult == 0)
            return range.IncludeStart;

          int endResult = range.EndVersion.CompareTo(version);
          if (endResult == 0)
            return range.IncludeEnd;

					return (startResult < 0 && endResult > 0);
				});
		}

		private void AddRange(string startVersion, string endVersion)
		{
      bool includeStart = false;
			bool includeEnd = false;

			// A single version becomes a closed range with equal ends, and any brackets are
			// dropped, so "(1.2)" still matches 1.2.
			if (startVersion == endVersion)
			{
				includeStart = includeEnd = true;
				string ver = startVersion.Trim('[', '(', ')', ']');
				endVersion = ver;
				startVersion = ver;
			}
			else
			{
				// Only a leading '[' or a trailing ']' includes an end; '(' , ')' or no bracket at
				// all excludes it.
				includeStart = startVersion[0] == '[';
				includeEnd = endVersion[endVersion.Length - 1] == ']';

				startVersion = startVersion.TrimStart('[', '(');
				endVersion = endVersion.TrimEnd(')', ']');
			}

			Version v1 = new Version(startVersion);
			Version v2 = new Version(endVersion);

			this.ranges.Add(new VersionRange(includeStart, v1, includeEnd, v2));
		}
	}
}

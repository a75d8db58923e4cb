/*
 * Registers five named options with their defaults and reads and writes them through typed
 * properties that cast the stored object. Clone copies every named value into a fresh instance.
 */
using System;
using Devart.Shell;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// Option group "SqlIndexManagerOptions": the fragmentation thresholds (percent), the smallest
	/// index (pages) worth fixing, and the rebuild's SORT_IN_TEMPDB and ONLINE.
	/// </summary>
	class IndexManagerOptions : OptionGroup, ICloneable
	{
		public const string GroupId = "SqlIndexManagerOptions";

		public IndexManagerOptions()
			: base(GroupId)
		{
			AddOption("ReorganizeThreshold", 10);
			AddOption("RebuildThreshold", 30);
			AddOption("MinimumIndexSize", 1000);
			AddOption("SortInTempdb", false);
			AddOption("Online", false);
		}

		public int ReorganizeThreshold
		{
			// The unboxing cast needs a boxed int under this name; a value of another type set
			// through SetValue would throw InvalidCastException here.
			get { return (int)GetValue("ReorganizeThreshold"); }
			set { SetValue("ReorganizeThreshold", value); }
		}

		public int RebuildThreshold
		{
			get { return (int)GetValue("RebuildThreshold"); }
			set { SetValue("RebuildThreshold", value); }
		}

		public int MinimumIndexSize
		{
			get { return (int)GetValue("MinimumIndexSize"); }
			set { SetValue("MinimumIndexSize", value); }
		}

		public bool SortInTempdb
		{
			get { return (bool)GetValue("SortInTempdb"); }
			set { SetValue("SortInTempdb", value); }
		}

		public bool Online
		{
			get { return (bool)GetValue("Online"); }
			set { SetValue("Online", value); }
		}

		public object Clone()
		{
			// The new instance starts from the defaults, then every name in Names takes this
			// instance's value, so the clone matches this one.
			var clone = new IndexManagerOptions();
			foreach (string name in Names)
			{
				clone.SetValue(name, GetValue(name));
			}
			return clone;
		}
	}
}

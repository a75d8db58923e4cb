/*
 * Holds rolling-file settings as plain get/set properties over private fields, with no range
 * checks on the values.
 */
namespace RollingFileLogging
{
	class RollingFileOptions  {
		private int maxFileSize = 0;
		private bool rolloverFileEnabled = false;
		private int maxRolloverFiles = 0;
		/// <summary>
		/// Overrides the zero and false initializers, so a new instance starts at size 4, rollover
		/// enabled, four rollover files.
		/// </summary>
		public RollingFileOptions() {
			MaxFileSize = 4;
			RolloverFileEnabled = true;
			MaxRolloverFiles = 4;
		}
		public int MaxFileSize
		{
			get { return maxFileSize; }
			set { maxFileSize = value; }
		}
		public bool RolloverFileEnabled
		{
			get { return rolloverFileEnabled; }
			set { rolloverFileEnabled = value; }
		}
		public int MaxRolloverFiles
		{
			get { return maxRolloverFiles; }
			set { maxRolloverFiles = value; }
		}
	}
}

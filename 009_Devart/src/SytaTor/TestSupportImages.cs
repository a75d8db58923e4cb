/*
 * Assigns image ids in two blocks of consecutive integers. Test command images start at 4400 and
 * test status images at 4500, and each constant is its block's base plus an offset.
 */
#region Using directives


#endregion

namespace Devart.SytaTor
{
  class TestSupportImages
  {
    /// <summary>
    /// Command images take offsets 0 to 13, ids 4400 to 4413, which stay below the status base.
    /// </summary>
    private const int TestCommandsStripId = 4400;

    public const int InstallTestFramework = TestCommandsStripId;

    public const int ManageTests = TestCommandsStripId + 1;

    public const int AddTest = TestCommandsStripId + 2;

    public const int RunTest = TestCommandsStripId + 3;

    public const int RunAllTests = TestCommandsStripId + 4;

    public const int RemoveTest = TestCommandsStripId + 5;

    public const int RemoveTestClass = TestCommandsStripId + 6;

    public const int TestClass = TestCommandsStripId + 7;

    public const int Test = TestCommandsStripId + 8;

    public const int TestResults = TestCommandsStripId + 9;

    public const int UnitTests = TestCommandsStripId + 10;

    public const int RunCheckedTests = TestCommandsStripId + 11;

    public const int SampleDatabase = TestCommandsStripId + 12;

    public const int OpenTest = TestCommandsStripId + 13;
  }

  class TestStatusImages
  {
    /// <summary>
    /// Statuses take offsets 0 to 6, ids 4500 to 4506; unlike the command base, this base is
    /// public.
    /// </summary>
    public const int TestStatusesStripId = 4500;

    public const int Pending = TestStatusesStripId + 0;

    public const int Executing = TestStatusesStripId + 1;

    public const int Success = TestStatusesStripId + 2;

    public const int Failed = TestStatusesStripId + 3;

    public const int Aborted = TestStatusesStripId + 4;

    public const int Error = TestStatusesStripId + 5;

    public const int NotExecuted = TestStatusesStripId + 6;
  }
}

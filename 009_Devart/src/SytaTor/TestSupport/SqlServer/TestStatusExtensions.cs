/*
 * Maps each listed TestStatus value to an integer id and to a display string from TestSupportSR,
 * through two independent switch-based extension methods that share no state and can be called in
 * any order.
 */
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer
{
    static class TestStatusExtensions
    {
        /// <summary>
        /// The seven listed statuses get consecutive ids from 4500 to 4506, in the order of the
        /// cases. A new status needs its own case here, or it falls through to the default.
        /// </summary>
        public static int GetImageId(this TestStatus status)
        {
            switch (status)
            {
                case TestStatus.Pending:
                    return 4500;
                case TestStatus.Executing:
                    return 4501;
                case TestStatus.Succeded:
                    return 4502;
                case TestStatus.Failed:
                    return 4503;
                case TestStatus.Aborted:
                    return 4504;
                case TestStatus.Error:
                    return 4505;
                case TestStatus.NotExecuted:
                    return 4506;
                // Any other value, including an integer cast to TestStatus, returns 1200 instead
                // of throwing.
                default:
                    return 1200;
            }
        }

        public static string GetStatusString(this TestStatus status)
        {
            switch (status)
            {
                case TestStatus.Pending:
                    return TestSupportSR.StatusPending;
                case TestStatus.Executing:
                    return TestSupportSR.StatusExecuting;
                case TestStatus.Succeded:
                    return TestSupportSR.StatusSucceded;
                case TestStatus.Failed:
                    return TestSupportSR.StatusFailed;
                case TestStatus.Aborted:
                    return TestSupportSR.StatusAborted;
                case TestStatus.Error:
                    return TestSupportSR.StatusError;
                case TestStatus.NotExecuted:
                    return TestSupportSR.StatusNotExecuted;
                // Unlisted values return an empty string, so callers get no text rather than an
                // exception.
                default:
                    return string.Empty;
            }
        }
    }
}

using System.Threading;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Shows the progress of a long operation and tells it when the user cancels it (the code
    /// analysis's progress, in percent; the repositories' is Devart.SytaTor.IProgressTarget).
    /// </summary>
    public interface IProgressTarget
    {
        /// <summary>
        /// Gets the token that is cancelled when the user cancels the operation.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Starts showing progress with a message.
        /// </summary>
        void StartProgress(string message);

        /// <summary>
        /// Sets the progress, in percent.
        /// </summary>
        void SetProgress(long progress);

        /// <summary>
        /// Changes the message.
        /// </summary>
        void SetMessage(string message);

        /// <summary>
        /// Ends showing progress.
        /// </summary>
        void FinishProgress();
    }
}

using System;

namespace Devart.SytaTor
{
    /// <summary>
    /// Provides data for a progress event.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
        /// </summary>
        /// <param name="progress">The progress, in percent.</param>
        public ProgressEventArgs(long progress)
        {
            Progress = progress;
        }

        /// <summary>
        /// Gets the progress, in percent.
        /// </summary>
        public long Progress { get; private set; }
    }
}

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
        /// Initializes a new instance of the <see cref="ProgressEventArgs"/> class with what goes with the progress.
        /// </summary>
        /// <param name="progress">The progress, in percent.</param>
        /// <param name="data">What goes with the progress (a message).</param>
        public ProgressEventArgs(long progress, object data)
        {
            Progress = progress;
            Data = data;
        }

        /// <summary>
        /// Gets the progress, in percent.
        /// </summary>
        public long Progress { get; private set; }

        /// <summary>
        /// Gets what goes with the progress (a message).
        /// </summary>
        public object Data { get; private set; }
    }
}

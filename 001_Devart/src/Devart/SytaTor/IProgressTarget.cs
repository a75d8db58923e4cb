using System;
using System.Threading;

namespace Devart.SytaTor
{
	/// <summary>
	/// Where a long job reports how far it is (CurrentValue from StartValue to MaxValue) and what it
	/// does, and learns whether it is to stop.
	/// </summary>
	public interface IProgressTarget
	{
		CancellationToken CancellationToken { get; }
		int CurrentValue { get; set; }
		int MaxValue { get; set; }
		int StartValue { get; set; }
		void StartProgress(string message);
		void SetMessage(string message);
		void FinishProgress();
	}

	/// <summary>A progress value and what goes with it (a message).</summary>
	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(double progress, object data)
		{
			Progress = progress;
			Data = data;
		}

		public double Progress { get; private set; }
		public object Data { get; private set; }
	}
}

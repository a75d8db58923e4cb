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
}

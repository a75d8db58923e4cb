/*
 * Combines the progress of several steps into one number. Each IProgressTarget handed out by
 * CreateSubProgress reports back to its owner whenever its value or message changes. The owner
 * then sums factor times fraction over all steps and raises ProgressChanged with the changed
 * step's message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Devart.SytaTor
{
	/// <summary>
	/// The progress of a job made of steps: each step reports into a sub-progress that weighs its
	/// factor of the whole (0 to 100), and every change is reported with the step's message.
	/// </summary>
	internal class AggregateProgressTarget
	{
		private readonly List<SubProgress> steps = new List<SubProgress>();

		public event EventHandler<ProgressEventArgs> ProgressChanged;

		public IProgressTarget CreateSubProgress(double factor, string message)
		{
			var step = new SubProgress(this, factor, message);
			steps.Add(step);
			return step;
		}

		private void OnChanged(SubProgress step)
		{
			// With factors 0.3 and 0.7, the first step done and the second half done, this is (0.3
			// × 1 + 0.7 × 0.5) × 100 = 65; the cast to long drops any fraction.
			double progress = steps.Sum(s => s.Factor * s.Fraction) * 100;
			ProgressChanged?.Invoke(this, new ProgressEventArgs((long)progress, step.Message));
		}

		private sealed class SubProgress : IProgressTarget
		{
			private readonly AggregateProgressTarget owner;
			private int currentValue;

			public SubProgress(AggregateProgressTarget owner, double factor, string message)
			{
				this.owner = owner;
				Factor = factor;
				Message = message;
				MaxValue = 100;
			}

			public double Factor { get; private set; }
			public string Message { get; private set; }
			/// <summary>
			/// Clamped to 0 through 1, and 0 when MaxValue is not above StartValue: StartValue 0,
			/// MaxValue 100 and a current value of 40 give 0.4.
			/// </summary>
			public double Fraction => MaxValue <= StartValue ? 0 : Math.Min(1, Math.Max(0, (double)(currentValue - StartValue) / (MaxValue - StartValue)));
			/// <summary>
			/// Always None, so these steps cannot be cancelled through the token.
			/// </summary>
			public CancellationToken CancellationToken => CancellationToken.None;
			public int MaxValue { get; set; }
			public int StartValue { get; set; }

			public int CurrentValue
			{
				get { return currentValue; }
				set
				{
					currentValue = value;
					owner.OnChanged(this);
				}
			}

			public void StartProgress(string message)
			{
				if (message != null)
					Message = message;
				owner.OnChanged(this);
			}

			public void SetMessage(string message)
			{
				Message = message;
				owner.OnChanged(this);
			}

			public void FinishProgress()
			{
				CurrentValue = MaxValue;
			}
		}
	}
}

/*
 * Implements a progress target that raises ProgressChanged, carrying the current value and the
 * last message, whenever the value is set or a message is given. FinishProgress sets the value to
 * MaxValue, so it raises an event too. StartValue and MaxValue are only stored; CurrentValue is
 * never clamped to them.
 */
using System;
using System.Threading;

namespace Devart.SytaTor.TestSupport.SqlServer
{
  internal class SimpleProgressTarget : IProgressTarget
  {
		#region Members
		private int currentValue;
		private string message;
		#endregion Members

		#region Ctors
		public SimpleProgressTarget()
		{
			// A token built this way can never be canceled unless the property is replaced.
			this.CancellationToken = new CancellationToken();
			this.MaxValue = 100;
			this.StartValue = 0;
		}
		#endregion Ctors
		#region Properties
		public System.Threading.CancellationToken CancellationToken { get; set; }
		public int CurrentValue 
		{
			get { return this.currentValue; }
			set
			{
				this.currentValue = value;
				this.OnProgress();
			}
		}
		public int MaxValue { get; set; }
		public int StartValue { get; set; }
		#endregion Properties

		#region Interface implementation
		public void FinishProgress()
		{
			this.CurrentValue = this.MaxValue;
		}

		public void SetMessage(string message)
		{
			this.message = message;
			this.OnProgress();
		}

		/// <summary>
		/// This does the same as SetMessage and does not reset CurrentValue to StartValue.
		/// </summary>
		public void StartProgress(string message)
		{
			this.message = message;
			this.OnProgress();
		}

		public event EventHandler<ProgressEventArgs> ProgressChanged;

		private void OnProgress()
		{
			// With no subscribers, the new value or message is kept but nothing is raised.
			if (this.ProgressChanged != null)
			{
				this.ProgressChanged(this, new ProgressEventArgs(this.CurrentValue, this.message));
			}
		}
		#endregion Interface implementation 
	}
}

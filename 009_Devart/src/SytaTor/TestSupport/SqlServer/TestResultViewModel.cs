/*
 * Wraps one test's database object model for display, with a checkbox state, a run status and an
 * error message. The name is taken from the model once at construction, and the class name is read
 * from the model's parent on each access. The three editable properties raise PropertyChanged only
 * when their value actually changes.
 */
using System.ComponentModel;

namespace Devart.SytaTor.TestSupport.SqlServer
{
	internal class TestResultViewModel : INotifyPropertyChanged
	{
		#region Properties

		public IDbObjectModel Model { get; private set; }

		private bool isChecked;

		private string testName;
		/// <summary>
		/// Fixed at construction and has no setter, so it never raises PropertyChanged.
		/// </summary>
		public string Name
		{
			get { return testName; }
		}
  
		/// <summary>
		/// Read from Model.Parent on every access; a parent rename raises no notification here.
		/// </summary>
		public string Class { get { return this.Model.Parent.Name; } }

		public bool IsChecked
		{
			get
			{
				return isChecked;
			}
			set
			{
				// Assigning the current value raises no event, which keeps bound views from
				// refreshing needlessly.
				if (isChecked != value)
				{
					isChecked = value;
					OnPropertyChanged("IsChecked");
				}
			}
		}

		private TestStatus status;

		public TestStatus Status
		{
			get { return status; }
			set
			{
				if (status != value)
				{
					status = value;
					OnPropertyChanged("Status");
				}
			}
		}

		private string errorMessage;

		public string ErrorMessage
		{
			get { return errorMessage; }
			set
			{
				if (errorMessage != value)
				{
					errorMessage = value;
					OnPropertyChanged("ErrorMessage");
				}
			}
		}

		#endregion Properties

		#region Constructors

		public TestResultViewModel(IDbObjectModel model)
		{
			Model = model;
			testName = TestUtils.ExtractTestName(model);
		}

		#endregion Constructors

		#region INotifyPropertyChanged implementation

		private void OnPropertyChanged(string propertyName)
		{
			// The event is null when nothing has subscribed, so the check prevents a
			// NullReferenceException.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion INotifyPropertyChanged implementation
	}
}

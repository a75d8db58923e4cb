// Stand-in for the DevExpress WPF suite: DevExpress.Xpf.Mvvm (the view model base of the start page).
using System.ComponentModel;

namespace DevExpress.Xpf.Mvvm
{
	/// <summary>A view model that tells its bindings when a property changes.</summary>
	public class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Raises PropertyChanged for the named property, as the start page calls it after a change.</summary>
		protected void OnParameterChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}

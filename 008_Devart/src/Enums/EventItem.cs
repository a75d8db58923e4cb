using System.ComponentModel;

namespace Enums
{
	/// <summary>
	/// A row of the wizard's event list: an event of the server and whether it is traced.
	/// </summary>
	internal class EventItem : INotifyPropertyChanged
	{
		/// <summary>
		/// Stands for every traced event in a filter; compare it by reference.
		/// </summary>
		public static readonly EventItem AllEvents = new EventItem();

		private readonly EventKey key;
		private bool isChecked;

		public EventItem(EventKey key, NameFormatter formatter)
		{
			Devart.Guard.ArgumentNotNull(key, "key");
			Devart.Guard.ArgumentNotNull(formatter, "formatter");
			this.key = key;
			Name = formatter.Format(key.Name);
			SystemName = key.Name;
		}

		private EventItem()
		{
			Name = "(All events)";
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Checked"));
			}
		}

		public string Name { get; private set; }

		/// <summary>
		/// The name of the event on the server, e.g. "sql_batch_completed".
		/// </summary>
		public string SystemName { get; private set; }

		public string Keyword
		{
			get { return key == null ? null : key.Keyword; }
		}

		public string Channel
		{
			get { return key == null ? null : key.Channel; }
		}

		public static explicit operator EventKey(EventItem item)
		{
			return item.key;
		}

		public string GetDescription()
		{
			return key == null ? null : key.Description;
		}

		public string GetPackageName()
		{
			return key == null ? null : key.GetPackage().Name;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}

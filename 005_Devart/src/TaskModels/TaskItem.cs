/*
 * Row model for the progress grid that wraps one task and raises PropertyChanged when Image or
 * Description changes, so a bound view can refresh that row.
 */
using System.ComponentModel;
using System.Drawing;
using ItemStatuses;

namespace TaskModels
{
  internal class TaskItem : INotifyPropertyChanged
  {
    private SourceControlTasks.ISourceControlTask task;

    public TaskItem(SourceControlTasks.ISourceControlTask task)
    {
      this.SetTask(task);
    }

    public SourceControlTasks.ISourceControlTask GetTask()
    {
      return this.task;
    }

    private void SetTask(SourceControlTasks.ISourceControlTask value)
    {
      this.task = value;
    }

    private Image image;
    public Image Image
    {
      get
      {
        return this.image;
      }
      set
      {
        // Compares by reference, so assigning the same Image instance raises no event.
        if (this.image == value)
          return;
        this.image = value;
        this.OnPropertyChanged(ImagePropertyName);
      }
    }

    public static readonly string StatusPropertyName = "Status";

    /// <summary>
    /// Plain auto-property: assigning it raises no PropertyChanged.
    /// </summary>
    public ItemStatus Status { get; set; }

    private string description;
    public string Description
    {
      get
      {
        return this.description;
      }
      set
      {
        // String inequality compares by value, so assigning equal text raises no event.
        if (this.description != value)
        {
          this.description = value;
          this.OnPropertyChanged(DescriptionPropertyName);
        }
      }
    }

    public static readonly string ImagePropertyName = "Image";
    public static readonly string DescriptionPropertyName = "Description";

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      // With no subscribers, nothing is raised.
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}

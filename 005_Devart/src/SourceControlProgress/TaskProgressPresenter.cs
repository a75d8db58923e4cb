/*
 * Shows source-control task progress in a ProgressControl grid. ExecuteTasks fills the bound item
 * list with one TaskItem per task that sits directly under a root task. ProcessTask then finds the
 * matching row by task reference and updates its status, icon and text as each task or subtask
 * reports. A report from a parentless (root) task only switches the view to OK mode, and only in
 * interactive mode. Both methods run their work on the UI thread through ServiceManager.SyncInvoke
 * when called from another thread, so ProcessTask only finds rows after ExecuteTasks has added the
 * same task objects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using ItemStatuses;
using ProgressUI;
using SourceControl.Resources;
using SourceControlServices;
using TaskModels;
using OperationsBase;

namespace SourceControlProgress
{
  internal class TaskProgressPresenter : TaskHandling.ITaskHandler
  {
    private readonly ProgressControl view;
    private BindingList<TaskItem> items;
    private bool isInteractive;
    private Image imgDelete;
    private Image imgDone;
    private Image imgConflict;
    private Image imgLoading;

    public TaskProgressPresenter(ProgressControl view, ISourceControlOperations sourceControl)
    {
      this.SetItems(new BindingList<TaskItem>());
      this.view = view;
      // The view binds to this presenter before SourceControl and the images are assigned.
      view.BindModel(this);
      this.SourceControl = sourceControl;

      this.imgDelete = null;
      this.imgDone = ServiceManager.Images.GetImage(4303);
      this.imgConflict = ServiceManager.Images.GetImage(22);
      this.imgLoading = Devart.SytaTor.SourceControl.Properties.Resources.loading; 
    }

    public BindingList<TaskItem> GetItems()
    {
      return this.items;
    }

    private void SetItems(BindingList<TaskItem> value)
    {
      this.items = value;
    }

    public bool GetIsInteractive()
    {
      return this.isInteractive;
    }

    internal void SetIsInteractive(bool value)
    {
      this.isInteractive = value;
    }

    public bool AreAllTasksCompleted()
    {
      return this.GetItems().All(e => e.Status == ItemStatus.Done);
    }

    private ISourceControlOperations SourceControl
    {
      get;
      set;
    }

    internal void ResetProgress()
    {
      this.view.SetCancelEnabled(false);
      this.SourceControl.ShowControlManager();
    }

    void TaskHandling.ITaskHandler.ExecuteTasks(AlgorithmKinds.SourceControlAction algorithmType, IEnumerable<SourceControlTasks.ISourceControlTask> tasks)
    {
      MethodInvoker method = () => 
      {
        // An empty batch leaves the grid, title and cancel state exactly as they were.
        if (tasks.Count() == 0)
        {
          return;
        }

        // If any task is nested two levels deep, the whole batch is ignored, so rows only ever
        // hold first-level tasks; every task is expected to have a non-null Parent.
        var haveChildren = tasks.Any(t => t.Parent.Parent != null);

        if (haveChildren)
          return;

        this.view.SetCancelEnabled(true);

        this.view.SetTitleText(SourceControlTextResolver.GetAlgorithmText(algorithmType));

        this.view.ClearGridData();
        // The finally block makes sure EndProcessChange always pairs with ClearGridData, even if
        // building an item throws.
        try
        {
          this.GetItems().Clear();
          foreach (var task in tasks)
          {
            var item = new TaskItem(task);
            item.Description = SourceControlTextResolver.GetTaskInfoText(task);
            item.Image = this.imgDelete;
            this.GetItems().Add(item);
          }
        }
        finally
        {
           this.view.EndProcessChange();
        }
          
      };

      // Invoke is synchronous, so the caller waits until the grid has been rebuilt.
      if (ServiceManager.SyncInvoke.InvokeRequired)
        ServiceManager.SyncInvoke.Invoke(method, null);
      else
        method();
    }

    void TaskHandling.ITaskHandler.ProcessTask(SourceControlTasks.ISourceControlTask taskInfo)
    {
      MethodInvoker method = () =>
      {
        if (taskInfo.Parent == null)
        {
          if (this.GetIsInteractive() && (taskInfo.Result == ItemStatus.Done ||
            taskInfo.Result == ItemStatus.Conflict))
          {
             this.view.SwitchToOkMode();
          }

          return;
        }

        var task = taskInfo;
        // A subtask's report is routed to its parent's row: for a chain C → B → root, a report for
        // C updates the row of B.
        if (task.Parent.Parent != null)
          task = taskInfo.Parent;
        var item = this.GetItems().FirstOrDefault(i => i.GetTask() == task);
        if (item == null)
          return;

        if (taskInfo.Result == ItemStatus.Active)
        {
          item.Status = taskInfo.Result;
          item.Image = this.imgLoading;
          item.Description = ToFullDescription(taskInfo);
        }
        else if (taskInfo.Result == ItemStatus.Done && taskInfo.Parent.Parent == null)
        {
          item.Description = SourceControlTextResolver.GetTaskInfoText(task);
          item.Status = taskInfo.Result;
          item.Image = this.imgDone;
        }
        else if (taskInfo.Result == ItemStatus.Conflict)
        {
          item.Status = taskInfo.Result;
          item.Image = this.imgConflict;
          if (taskInfo.Parent != null)
          {
            item.Description = SourceControlTextResolver.GetTaskInfoText(task);
          }
        }
      };

      if (ServiceManager.SyncInvoke.InvokeRequired)
        ServiceManager.SyncInvoke.Invoke(method, null);
      else
        method();
    }

    /// <summary>
    /// Builds "parent|child" for a subtask, for example "B|C", and just the task's own text for a
    /// first-level task.
    /// </summary>
    private string ToFullDescription(SourceControlTasks.ISourceControlTask task)
    {
      if (task.Parent.Parent != null)
      {
        return string.Format("{0}|{1}", SourceControlTextResolver.GetTaskInfoText(task.Parent), SourceControlTextResolver.GetTaskInfoText(task));
      }
      else
      {
        return string.Format("{0}", SourceControlTextResolver.GetTaskInfoText(task));
      }
    }
  }
}

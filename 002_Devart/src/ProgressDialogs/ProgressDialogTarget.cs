/*
 * Implements IProgressTarget by showing a ProgressDialog over a text editor and applying updates
 * on the thread behind ServiceManager.SyncInvoke. StartProgress queues creation of the dialog, and
 * SetProgress and SetMessage change the dialog only once it exists. FinishProgress closes the
 * dialog by setting DialogResult to OK. Cancelling the dialog cancels the token exposed by
 * CancellationToken, which the reporting work can observe.
 */
using System;

using Devart.Shell;
using Devart.Shell.Controls;
using System.Threading;
using System.Windows.Forms;
using Devart.SytaTor.CodeAnalysis;

namespace ProgressDialogs
{
  internal class ProgressDialogTarget : IProgressTarget
  {
    public ProgressDialogTarget(ITextEditor textEditor)
    {
      _textEditor = textEditor;
      _invoker = ServiceManager.SyncInvoke;
      _cancellationTokenSource = new CancellationTokenSource();
    }

    public CancellationToken CancellationToken
    {
      get
      {
        return _cancellationTokenSource.Token;
      }      
    }

    public void StartProgress(string message)
    {
      // This is always posted with BeginInvoke, so StartProgress returns at once; updates that
      // arrive before the dialog is created are dropped by the null checks.
      _invoker.BeginInvoke(new Action(() =>
      {        
        _progressDialog = new ProgressDialog();
        _progressDialog.Title = message;                
        _progressDialog.Style = ProgressBarStyle.Blocks;
        DialogResult result = _textEditor.ShowWinFormsDialog(_progressDialog);
        // Only a Cancel result cancels the token, and FinishProgress closes with OK, so a normal
        // finish never cancels.
        if(result == DialogResult.Cancel)
        {
          _cancellationTokenSource.Cancel();          
        }
      }), null);
    }

    public void SetProgress(long progress)
    {
      int newProgress = (int)progress;
      // Only changed values are dispatched, so repeated reports of the same percentage make no
      // cross-thread call; _currentProgress itself is read and written on the caller's thread.
      if(_currentProgress != newProgress)
      {       
        _currentProgress = newProgress;
        Action action = () => 
          {            
            if(_progressDialog != null)
              _progressDialog.Progress = newProgress;
          };
        _Invoke(action);
      }
    }

    public void SetMessage(string message)
    {      
      _Invoke(() => 
      {
        if(_progressDialog != null)
          _progressDialog.Title = message;
      });
    }

    public void FinishProgress()
    {
      // The stored value is reset so that the next run's first SetProgress is dispatched even if
      // it equals the last value shown.
      _currentProgress = 0;
      _Invoke(() => 
      {
        if (_progressDialog != null)
        {
          _progressDialog.DialogResult = DialogResult.OK;
          _progressDialog = null;
        }
      });     
    }
    
    void _Invoke(Action method)
    {
      // The action runs inline when already on the invoker's thread; otherwise it is queued
      // without waiting for it.
      if(_invoker.InvokeRequired)
        _invoker.BeginInvoke(method, null);
      else
        method();
    }

    ITextEditor _textEditor;
    ISynchronizeInvokeEx _invoker;
    CancellationTokenSource _cancellationTokenSource;
    ProgressDialog _progressDialog;
    int _currentProgress;    
  }
}

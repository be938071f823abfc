/*
 * Reports progress of a long IDE operation through an optional modal progress dialog. The dialog
 * exists only for cancelable operations, and while it is open the other IDE windows are disabled.
 * Its maximum is capped at 1000 steps, and raw counts are scaled into that range. A delay can
 * postpone showing the dialog through a one-shot timer. Closing the dialog re-enables the windows
 * and sets CancelRequested; Stop also re-enables them and closes the dialog if it was not
 * cancelled.
 */
using System;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.UI.Progress;
using Elrevia.Together.InternalAPI.UI;
using System.Windows.Forms;

namespace Elrevia.Studio.Together.Impl.Progress
{
  internal class QUAVABEXIdeProgressImpl : IIdeProgress
  {
    private int myCount, myNormalizedCount, myTotal, myNormalizedTotal;
    private string myLabel;
    private bool myIsStarted, myIsCanceled, myIsAnimated;
    private string myLabelFormat;
    private ProgressDialog myProgressDialog;
    private Timer myTimer;
    private bool myWindowDisabled=false;
    private static int MAX_Total = 1000;

    public QUAVABEXIdeProgressImpl(bool cancelable, int total, string labelFormat, int delay, bool animated)
    {
      myIsStarted = true;
      myIsAnimated = animated;
      myTotal = total;
      // Totals above MAX_Total are capped for the dialog, while myTotal keeps the real value for
      // scaling and for the formatted label.
      if(myTotal > MAX_Total)
      {
        myNormalizedTotal = MAX_Total;
      }
      else
      {
        myNormalizedTotal = myTotal; 
      }
      myLabelFormat = labelFormat;
      if(animated)
      {
        StartAnimation();
      }
      // Without cancelable no dialog is created, so progress updates only store values and nothing
      // is shown.
      if (cancelable)
      {
        myWindowDisabled = true;
        IdeService.Instance.DisableWindowsModal(true);
        myProgressDialog = new ProgressDialog(myNormalizedTotal);        
        myProgressDialog.Closing += new System.ComponentModel.CancelEventHandler(OnProgressDialogClosing);
        // A separate form is parented to the IDE and made the dialog's owner, tying the dialog to
        // the IDE window.
        Form aForm = new Form();
        aForm.Text = "Dummy form";
        IdeService.Instance.AssignParent(aForm);
        myProgressDialog.Owner = aForm;
        // With a positive delay the dialog appears only when the timer fires, and only if Stop has
        // not been called by then.
        if (delay > 0)
        {
          myTimer = new Timer();
          myTimer.Interval = delay;
          myTimer.Tick += new EventHandler(OnTimerTick);
          myTimer.Enabled = true;
        }
        else
        {
          ShowProgress();
        }
      }
    }

    public bool CancelRequested
    {
      get
      {
        return myIsCanceled;
      }
      set
      {
        myIsCanceled = value;
      }
    }

    public int Count
    {
      get
      {
        return myCount;
      }
      set
      {
        myCount = value;
        // Scales the raw count into the dialog's range, with the product computed as long to avoid
        // int overflow. For example, total 5000 gives a normalized total of 1000, and count 2500
        // gives 2500 * 1000 / 5000 = 500.
        myNormalizedCount = (int)((long)myCount * myNormalizedTotal / myTotal);
        performProgress();
      }
    }

    public String Label
    {
      get
      {
        return myLabel;
      }
      set
      {
        myLabel = value;
        performProgress();
      }
    }

    public void SetProgress(int count, String label)
    {
      myCount = count;
      myNormalizedCount = (int)((long)myCount * myNormalizedTotal / myTotal);
      myLabel = label;
      performProgress();
    }

    public void Stop()
    {
      if(myIsAnimated)
      {
        StopAnimation();
      }
      // Clearing Started stops further dialog updates and keeps a pending delay timer from showing
      // the dialog.
      Started = false;
      if (myWindowDisabled)
      {
        IdeService.Instance.DisableWindowsModal(false);
        myWindowDisabled = false;
      }
      // After a cancel the dialog is already closing, so it is only closed here when the operation
      // ends normally.
      if((myProgressDialog != null) && (!CancelRequested)) 
        myProgressDialog.Close();
    }

    public bool Started
    {
      get
      {
        return myIsStarted;
      }
      set
      {
        myIsStarted = value;
      }
    }

    private void ShowProgress()
    {
      if (Started)
        myProgressDialog.Show();
    }

    //
    //	Private methods handling events
    //
    private void OnTimerTick(object sender, EventArgs e)
    {
      myTimer.Enabled = false;
      ShowProgress();
    }

    private void performProgress()
    {
      if (Started) 
      {
        // The lock is there to block in a new thread until the previous one has finished
        // This is necessary to serialize the calls on the progresDialog:
        // The progress dialog cannot display two updates concurrently
        lock (this) 
        {
          if((myProgressDialog != null) && (!CancelRequested))
            myProgressDialog.Progress(myNormalizedCount,FormattedLabel);
        }
      }
    }

    /// <summary>
    /// A user closing the dialog re-enables the IDE windows once and turns later progress updates
    /// into no-ops by setting CancelRequested.
    /// </summary>
    private void OnProgressDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (myWindowDisabled)
      {
        IdeService.Instance.DisableWindowsModal(false);
        myWindowDisabled = false;
      }
      CancelRequested = true;
    }

    protected string FormattedLabel
    {
      get
      {
        string result;
        if (myLabelFormat != null)
          result = string.Format(myLabelFormat, Count, myTotal, Label, Count * 100 / myTotal);
        else
          result = (Label == null) ? "" : Label;
        return result;
      }
    }

    private void StartAnimation()
    {
      //not implemented
    }

    private void StopAnimation()
    {
      //not implemented
    }
  }
}

/*
 * Runs a node's Load, Save or Update on a background thread while the calling thread shows a
 * progress dialog and keeps it responsive. The node's progress event writes the processed-item
 * count into a field. A polling loop reads that field every 100 ms to update the bar, the
 * percentage and the time estimate. The loop ends when the worker thread stops, when the count
 * reaches Int32.MaxValue, or when the user asks to stop, which sets the node's Stop flag. The
 * thread is then joined, the handler is detached and the dialog is closed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using EvtaDor.DialogsWPF;
using EvtaDor.Time;
using UniversalDataV3.Node;

namespace UniversalDataV3.NodeLoadSaveUpdate
{
  public class LoadSaveUpdateProgress
  {
    public enum EnumActionProcessed
    {
      Load,
      Save,
      Update,
      Add,
      LoadOfItems,
    }
    EnumActionProcessed actionProcessed = EnumActionProcessed.Load;

    Window owner;
    public Window Owner
    {
      get
      {
        return owner;
      }
      set
      {
        owner = value;
      }
    }

    int itemProcessedActual = 0;

    DataNodeBase dataNode = null;

    public void LoadSaveUpdate(EnumActionProcessed actionProcessedIn, DataNodeBase dataNodeIn,string text, string name, int pocet)
    {
      actionProcessed = actionProcessedIn;
      dataNode = dataNodeIn;

      // About one hundredth of the total, with a minimum of 1: 250 items give 2 and 50 items give
      // 1.
      int step = pocet / 100;
      if(step< 1)
      {
        step = 1;
      }
      dataNode.Step = step;

      DateTime timeStart = DateTime.Now;
      DlgProgressActivity progress = new DlgProgressActivity();
      progress.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      progress.Title = text;
      progress.LabelName = text + " '" + name + "'";
      progress.Topmost = true;
      progress.ProgressStateMin = 0;
      progress.ProgressStateMax = (UInt32)pocet;
      progress.Owner = Owner;
      progress.Show();

      dataNode.OnEventProgress += new DataStore.DelegateEventProgress(OnProgress);
      Thread deviceThread = new Thread(new ThreadStart(DeviceThreadExport));
      deviceThread.IsBackground = true;
      deviceThread.Start();
      itemProcessedActual = 0;
      while (itemProcessedActual != Int32.MaxValue)
      {
        // Pumps window messages so the dialog repaints and its stop button works while this thread
        // waits.
        System.Windows.Forms.Application.DoEvents();
        Thread.Sleep(100);

        if (itemProcessedActual == Int32.MaxValue)
        {
          break;
        }
        progress.ProgressStateAktual = (UInt32)itemProcessedActual;
        progress.LabelState = "Polozka: " + itemProcessedActual.ToString() + " z " + pocet + "     " + (((float)itemProcessedActual / (float)pocet) * 100f).ToString("F2") + " %";
        try
        {
          TimeSpan dif = (DateTime.Now - timeStart);
          // Estimates the total time from the average time per item: 40 of 200 items after 20 s
          // gives 100 s. With no items processed yet, the division gives infinity or NaN,
          // TimeSpan.FromSeconds throws, and the catch shows the placeholder.
          TimeSpan end = TimeSpan.FromSeconds((dif.TotalSeconds / itemProcessedActual) * pocet);
          progress.LabelTime = "Cas " + TimeUtil01.TimeToStringHourMinSec(dif) + " z " + TimeUtil01.TimeToStringHourMinSec(end);
        }
        catch
        {
          progress.LabelTime = "Cas ... z ... ";
        }
        if (deviceThread.ThreadState == ThreadState.Stopped)
        {
          break;
        }
        if (progress.StopSignal == true)
        {
          dataNode.Stop = true;
          break;
        }
      }
      deviceThread.Join();
      deviceThread = null;
      // A new delegate for the same target and method compares equal, so this removes the handler
      // added above.
      dataNode.OnEventProgress -= new DataStore.DelegateEventProgress(OnProgress);
      progress.Close();
    }

    private void OnProgress(int item)
    {
      itemProcessedActual = item;
    }
    private void DeviceThreadExport()
    {
      switch(actionProcessed)
      { 
        case EnumActionProcessed.Load:
        case EnumActionProcessed.LoadOfItems:
          dataNode.Load();
          break;
        case EnumActionProcessed.Save:
        case EnumActionProcessed.Add:
          dataNode.Save();
          break;
        case EnumActionProcessed.Update:
          dataNode.Update();
          break;
      }
    }
  }
}

/*
 * Drives one DigitalIOBoard from an IPortView: it answers the view's list, open and close
 * requests, and while a port is open a pool task polls the board about every 50 ms and pushes the
 * states to the view. The task and ClosePort share the board, the cancellation source and the
 * static IOStateStore lists. When the loop ends, by cancel or by an exception, the continuation
 * calls ClosePort.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sydano.Hardware.IOBoard.GUI;
using Sydano.Hardware.IOBoard.GUI.Views;
using Sydano.Logger;
using Sydano.Utils;
using IOStates;
using PortViews;
using SerialTools;
using Settings;

using static Sydano.Hardware.IOBoard.GUI.Views.PortListingStyle;

namespace IOBoardPresentation
{
  internal class IOBoardPresenter
  {
    private readonly AppConfig config = ConfigManager.Default;
    
    private readonly IPortView view;
    
    private Sydano.Hardware.IOBoard.NetStandard.DigitalIOBoard board;

    private CancellationTokenSource cancellationTokenSource;

    public IOBoardPresenter(IPortView view)
    {
      this.view = view;
      
      view.ListPortNamesRequested += this.OnListPortNamesRequested;
      view.OpenPortRequested += this.OnOpenPortRequested;
      view.ClosePortRequested += this.OnClosePortRequested;
    }
    
    
    private void ClosePort()
    {
      // Cancel only asks the loop to stop; the 100 ms pause gives a pass that is in its 50 ms
      // sleep time to see it before the lists are cleared and the board disposed.
      cancellationTokenSource?.Cancel();
      Thread.Sleep(100);
      
      view.ClearIOStates();
      
      IOStateStore.InputStates.Clear();
      IOStateStore.OutputStates.Clear();
      
      board?.Dispose();
    }
    
    
    private void OnClosePortRequested(object sender, EventArgs e)
    {
      ClosePort();
      SydanoLogger.LogInfo("The port was closed successfully.");
    }
    
    
    private void OnListPortNamesRequested(object sender, PortListingStyleEventArgs e)
    {
      switch (e.ListingStyle)
      {
        case WithRemarks:
          view.PortNamesWithRemarks = SerialPortHelper.GetSerialPortNames(true);
          break;
        case WithoutRemarks:
          view.PortNamesWithoutRemarks = SerialPortHelper.GetSerialPortNames(false);
          break;
        case All:
          view.PortNamesWithRemarks = SerialPortHelper.GetSerialPortNames(true);
          view.PortNamesWithoutRemarks = SerialPortHelper.GetSerialPortNames(false);
          break;
      }
    }

    private void OnOpenPortRequested(object sender, PortNameArgs e)
    {
      view.DisableOpenPortButton(true);
      
      board = new Sydano.Hardware.IOBoard.NetStandard.DigitalIOBoard(e.PortName,
                                                                  view.InputsCount,
                                                                  view.OutputsCount);

      SydanoLogger.LogInfo($"Successfully prepared {view.InputsCount} inputs and {view.OutputsCount} outputs.");
      
      // A source is made on the first open and again after a close, because a cancelled source
      // stays cancelled.
      if (cancellationTokenSource == null)
        cancellationTokenSource = new CancellationTokenSource();
      
      if (cancellationTokenSource.IsCancellationRequested)
        cancellationTokenSource = new CancellationTokenSource();
      
      
      SydanoTaskHelper
         .LogOnException(Task.Run(
                           () =>
                           {
                             // Connect and polling run on a pool thread, so the window stays
                             // responsive; an exception here ends the task and leads to the
                             // continuation.
                             board.Connect();

                             config.PortName = e.PortName;
                             config.InputChannels = view.InputsCount;
                             config.OutputChannels = view.OutputsCount;

                             IOStateStore.InputStates.Clear();
                             // Each channel starts as null, the default of bool?, until the first
                             // read overwrites it.
                             Enumerable.Range(0, view.InputsCount).ToList().ForEach(_ => IOStateStore.InputStates.Add(default));
                             
                             IOStateStore.OutputStates.Clear();
                             Enumerable.Range(0, view.OutputsCount).ToList().ForEach(_ => IOStateStore.OutputStates.Add(default));
                             
                             
                             // The view is called from the pool thread here and below, so its
                             // implementation has to move the work to its UI thread; its toggle
                             // callback writes to the board directly.
                             view.AddIOStates(index => board.ToggleOne(index));

                             ushort nextOutput = 0;
                             
                             // The loop reads the field on each pass rather than a captured token,
                             // so it sees whichever source the field holds.
                             for (int i = 0; !cancellationTokenSource.Token.IsCancellationRequested; ++i)
                             {
                               board.ReadAll();

                               for (int j = 0; j < IOStateStore.InputStates.Count; ++j)
                                 IOStateStore.InputStates[j] =  board.Inputs[j] > 0;

                               for (int j = 0; j < IOStateStore.OutputStates.Count; ++j)
                                 IOStateStore.OutputStates[j] =  board.Outputs[j] > 0;

                                 view.RefreshIOStates(IOStateStore.InputStates, IOStateStore.OutputStates);

                               Thread.Sleep(TimeSpan.FromMilliseconds(50));

                               // RefreshIntervalMs is counted in 50 ms passes: 1000 gives a period
                               // of 20. It must be at least 50, or the period is 0 and i % period
                               // throws DivideByZeroException, ending the task.
                               var period = (int)(RefreshSettings.RefreshIntervalMs / 50.0);
                               if (i % period == 0 && RefreshSettings.ForceRefresh)
                               {
                                 // A forced refresh toggles one output per period in turn,
                                 // wrapping to 0 after the last: with 8 outputs, 0 to 7, then 0
                                 // again.
                                 if (nextOutput >= IOStateStore.OutputStates.Count)
                                   nextOutput = 0;

                                 board.ToggleOne(nextOutput);
                                 nextOutput++;
                               }
                             }
                           }), 
                         SydanoLogger.LogError)
         .ContinueWith(t =>
                       {
                         ClosePort();
                         
                         // The Open button stays disabled from the open request until here.
                         view.DisableOpenPortButton(false);
                       });
    }

  }
}

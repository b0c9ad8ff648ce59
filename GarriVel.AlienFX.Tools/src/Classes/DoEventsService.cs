/*
 * Processes pending WPF dispatcher work on the current thread, then returns. It queues a
 * Background-priority callback that ends a nested frame, then pushes that frame. Queued items of
 * higher priority, such as input and rendering, run before the callback stops the loop.
 */
using System.Windows.Threading;

namespace GarriVel.AlienFX.Tools.Classes
{
  public class DoEventsService
  {
    #region Private Members
    private static object exitFrame(object state)
    {
      DispatcherFrame frame = state as DispatcherFrame;
 
      frame.Continue = false;
      return null;
    }
 
    /// <summary>
    /// One delegate is reused for every call instead of allocating a new one each time.
    /// </summary>
    private static readonly DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(exitFrame);
 
    private static void doEvents()
    {
      DispatcherFrame frame = new DispatcherFrame();
 
      DispatcherOperation exitOperation = Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                                                    exitFrameCallback,
                                                                                    frame);
 
      Dispatcher.PushFrame(frame);
 
      // If the frame ended before the queued callback ran, the callback is aborted so it cannot
      // run later against a finished frame.
      if (exitOperation.Status != DispatcherOperationStatus.Completed)
      {
        exitOperation.Abort();
      }
    }
    #endregion
    #region Public Members
    public void Do()
    {
        doEvents();
    }
    #endregion
  }
}

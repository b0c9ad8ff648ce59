/*
 * Provides a sleep that another thread can end early: Sleep clears the event and waits up to the
 * timeout, while WakeUp sets it. Because Sleep clears first, a WakeUp sent before Sleep is
 * discarded.
 */
using System;
using System.Threading;

namespace GarriVel.AlienFX.Tools
{
    public class Delay : IDisposable 
    { 
        AutoResetEvent wait;

        public void Sleep(int milliseconds)
        {
            wait.Reset();
            wait.WaitOne(milliseconds, false);
        }

        public void WakeUp(){
            wait.Set();
        }

        public Delay()
        {
            wait = new AutoResetEvent(false);
        }

        public void Dispose()
        {
            wait.Close();
            wait = null;
        }
    }
}

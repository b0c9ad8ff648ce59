using System;
using System.Globalization;
using System.Threading;

namespace GarriVel.Tools
{
    /// <summary>
    /// Puts the current thread in the invariant culture until disposed.
    /// </summary>
    public sealed class InvariantCulture : IDisposable
    {
        readonly CultureInfo previous = Thread.CurrentThread.CurrentCulture;

        public InvariantCulture()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previous;
        }
    }
}

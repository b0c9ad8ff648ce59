/*
 * Runs a callback on a System.Threading timer that fires immediately and then every period
 * milliseconds. start and stop do nothing when the service is already in the requested state, and
 * stop disposes the timer and clears it.
 */
using System.Threading;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class TimerService : IService
	{
		readonly TimerCallback onTime;
		readonly int period;
		Timer timer;

		public TimerService(TimerCallback onTime, int period)
		{
			this.onTime = onTime;
			this.period = period;
		}

		public void start()
		{
			if (isRunning)
			{
				return;
			}
			timer = new Timer(onTime, null, 0, period);
		}

		public void stop()
		{
			if (!isRunning)
			{
				return;
			}
			timer.Dispose();
			timer = null;
		}

		public bool isRunning
		{
			get
			{
				return timer !=null;
			}
		}
	}
}

/*
 * Wraps a Process together with an ownership flag set by the caller; kill forwards to Process.Kill
 * on the wrapped instance.
 */
using System.Diagnostics;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class ProcessWrapper : IProcess
	{
		readonly Process core;

		public Process Core
		{
			get
			{
				return core;
			}
		}

		public ProcessWrapper(Process core)
		{
			this.core = core;
		}

		bool belongsToInteractiveUser;

		public bool BelongsToInteractiveUser
		{
			get
			{
				return belongsToInteractiveUser;
			}
			set
			{
				belongsToInteractiveUser = value;
			}
		}

		public void kill()
		{
			core.Kill();
		}
	}
}

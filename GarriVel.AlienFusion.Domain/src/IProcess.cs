/*
 * Wrapped system process with an interactive-user ownership flag and a kill operation.
 */
using System.Diagnostics;

namespace GarriVel.AlienFusion.Domain
{
	public interface IProcess : IWrap<Process>
	{
		bool BelongsToInteractiveUser
		{
			get;
			set;
		}

		void kill();
	}
}

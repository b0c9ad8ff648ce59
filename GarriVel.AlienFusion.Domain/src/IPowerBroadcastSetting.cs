/*
 * Read-only view of a power broadcast: the setting identifier, its current index and an id.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerBroadcastSetting
	{
		Guid Setting
		{
			get;
		}

		int CurrentIndex
		{
			get;
		}

		Guid Id
		{
			get;
		}
	}
}

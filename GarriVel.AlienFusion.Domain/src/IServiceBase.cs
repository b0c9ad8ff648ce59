/*
 * Named service with a native handle and a replaceable service event handler.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IServiceBase
	{
		string Name
		{
			get;
		}

		IntPtr Handle
		{
			get;
		}

		ServiceEventHandler EventHandler
		{
			get;
			set;
		}
	}
}

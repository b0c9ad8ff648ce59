/*
 * Window that exposes its native handle and accepts a message event handler registered for a
 * handle.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IWindow
	{
		WindowEventHandler EventHandler
		{
			get;
			set;
		}

		IntPtr CoreHandle
		{
			get;
		}

		void RegisterEventHandler(IntPtr handle, WindowEventHandler function);
	}
}

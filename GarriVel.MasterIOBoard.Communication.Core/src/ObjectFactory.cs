/*
 * Builds the USB watcher provider and the connection controller, wiring the given LightsAPI into
 * the controller.
 */
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core.Classes;

namespace GarriVel.MasterIOBoard.Communication.Core 
{
	/// <summary>
	/// This class is a very simple factory
	/// pattern
	/// </summary>
    public class ObjectFactory
	{
        public USBEventWatcherProvider NewUSBEventWatcherProvider()
        {
            return new USBEventWatcherProviderClass();
        }

        public ConnectionController NewConnectionController(LightsAPI api)
        {
            // The controller keeps this api and passes it every call, including its own Dispose.
            return new ConnectionControllerClass() { API = api };
        }
	}
};

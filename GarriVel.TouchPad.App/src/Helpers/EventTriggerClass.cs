/*
 * Raises the application's custom routed events, either a command or a view activation, with the
 * object given at construction passed as the event source.
 */
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Helpers
{
	public class EventTriggerClass : EventTrigger
	{
		private readonly object source;
		public EventTriggerClass(object source)
		{
			this.source = source;
		}

		public void fire(EquatableCommand equatableCommand)
		{
			CustomRoutedEvents.RaiseCommandEvent(equatableCommand,source);
		}
		
		public void fire(ViewType value)
		{
			CustomRoutedEvents.RaiseViewActivatedEvent(value,source);
		}
	
	}
}

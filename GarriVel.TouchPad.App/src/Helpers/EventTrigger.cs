using System.Windows;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;

namespace GarriVel.TouchPad.App.Helpers
{
    /// <summary>
    /// Tells the plug-in of a page's change (a command to queue) or of the page to show.
    /// </summary>
    public interface EventTrigger
    {
        void fire(EquatableCommand equatableCommand);
        void fire(ViewType value);
    }

    /// <summary>
    /// The routed events that carry them up from a page to the plug-in's control.
    /// </summary>
    public static class CustomRoutedEvents
    {
        public static readonly RoutedEvent CommandEvent = EventManager.RegisterRoutedEvent("Command", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomRoutedEvents));
        public static readonly RoutedEvent ViewActivatedEvent = EventManager.RegisterRoutedEvent("ViewActivated", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomRoutedEvents));

        public class CommandEventArgs : RoutedEventArgs
        {
            public EquatableCommand equatableCommand;

            public CommandEventArgs(object source) : base(CommandEvent, source) { }
        }

        public class ViewActivatedEventArgs : RoutedEventArgs
        {
            public ViewType viewtype;

            public ViewActivatedEventArgs(object source) : base(ViewActivatedEvent, source) { }
        }

        public static void RaiseCommandEvent(EquatableCommand equatableCommand, object source)
        {
            ((UIElement)source).RaiseEvent(new CommandEventArgs(source) { equatableCommand = equatableCommand });
        }

        public static void RaiseViewActivatedEvent(ViewType viewType, object source)
        {
            ((UIElement)source).RaiseEvent(new ViewActivatedEventArgs(source) { viewtype = viewType });
        }
    }
}

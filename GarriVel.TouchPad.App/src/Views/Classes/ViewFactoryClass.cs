/*
 * Creates the page control for a ViewType and wires it. A new presenter gets the control as its
 * view, a fresh service from ObjectFactory and an EventTriggerClass bound to the control, and is
 * then stored in the control's Presenter. Each call builds new objects.
 */
using GarriVel.TouchPad.App.Helpers;
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.App.Views.Xaml;
using GarriVel.TouchPad.Domain.Classes;

namespace GarriVel.TouchPad.App.Views.Classes
{
    /// <summary>
    /// Builds a page with its presenter and service, and shows the device's values on it.
    /// </summary>
    public class ViewFactoryClass : ViewFactory
    {
        public View newView(ViewType type)
        {
            switch (type)
            {
                // NavigationView is not a ContentView, so this page is returned without a refresh.
                case ViewType.Navigation:
                    var navigation = new NavigationControl();
                    navigation.Presenter = new NavigationPresenter { View = navigation, Model = ObjectFactory.NewNavigationService(), EventTrigger = new EventTriggerClass(navigation) };
                    return navigation;
                case ViewType.Tapping:
                    var tapping = new TappingControl();
                    tapping.Presenter = new TappingPresenter { View = tapping, Model = ObjectFactory.NewTappingService(), EventTrigger = new EventTriggerClass(tapping) };
                    // Refresh runs only once the presenter, its service and its trigger are all
                    // assigned, so the first values shown come from the service.
                    tapping.refresh();
                    return tapping;
                case ViewType.Sensitivity:
                    var sensitivity = new SensitivityControl();
                    sensitivity.Presenter = new SensitivityPresenter { View = sensitivity, Model = ObjectFactory.NewSensitivityService(), EventTrigger = new EventTriggerClass(sensitivity) };
                    sensitivity.refresh();
                    return sensitivity;
                // Virtual_Scrolling and any ViewType without its own case end up here.
                default:
                    var scrolling = new VirtualScrollingControl();
                    scrolling.Presenter = new VirtualScrollingPresenter { View = scrolling, Model = ObjectFactory.NewVirtualScrollingService(), EventTrigger = new EventTriggerClass(scrolling) };
                    scrolling.refresh();
                    // Only the scrolling page starts watching finger contacts, and it does so
                    // after its first refresh.
                    scrolling.Presenter.WatchFingerContacts();
                    return scrolling;
            }
        }
    }
}

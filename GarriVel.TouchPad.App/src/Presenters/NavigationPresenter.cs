/*
 * Presents the navigation list: load hands the view three links, and changeViewLinkSelected passes
 * the view's selected link to the event trigger. View and EventTrigger must be set before either
 * method runs.
 */
using GarriVel.TouchPad.App.Views;
using System.Collections.Generic;
using GarriVel.TouchPad.Domain;
using GarriVel.TouchPad.App.Helpers;

namespace GarriVel.TouchPad.App.Presenters {
  public class NavigationPresenter : Presenter<NavigationService, NavigationView> {
    private NavigationView view;
    private NavigationService model;
    private EventTrigger eventTrigger;

    public NavigationView View {
      get { return view; }
      set { view = value; }
    }    

    public NavigationService Model {
      get { return model; }
      set { model = value; }
    }

    public EventTrigger EventTrigger {
      get { return eventTrigger; }
      set { eventTrigger = value; }
    }

    public void changeViewLinkSelected() {
      // Fires whatever ViewLinkSelected holds at call time, so the view must update its selection
      // first.
      eventTrigger.fire(View.ViewLinkSelected);
    }

    public void load() {
      // The view receives the links in the order added: Tapping, Sensitivity, Virtual_Scrolling.
      IList<ViewType> links = new List<ViewType>();
      links.Add(ViewType.Tapping);
      links.Add(ViewType.Sensitivity);
      links.Add(ViewType.Virtual_Scrolling);

      view.Links = links;
    }
  }
}

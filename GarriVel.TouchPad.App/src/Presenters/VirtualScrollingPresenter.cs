/*
 * Keeps virtual-scrolling settings in step between a service and its view. refresh copies the
 * model's values into the view; the toggle and set methods read the view's current controls, ask
 * the model for a command built from them and hand it to EventTrigger. Once WatchFingerContacts
 * registers a callback with the model, finger contacts move a crosshair.
 */
using System;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;
using System.Collections.Generic;

namespace GarriVel.TouchPad.App.Presenters {
  public class VirtualScrollingPresenter : PresenterBase<VirtualScrollingService, VirtualScrollingView> {
    public void refresh() {
      View.IsEnabledVerticalScrolling   = Model.IsEnabledVerticalScrolling;
      View.IsEnabledHorizontalScrolling = Model.IsEnabledHorizontalScrolling;
      View.IsEnabledChiralMotion        = Model.IsEnabledChiralMotion;
      View.IsEnabledCoasting            = Model.IsEnabledCoasting;
      View.IsEnabledEdgeMotion          = Model.IsEnabledEdgeMotion;
      View.ScrollingSpeed               = Model.ScrollingSpeed;
      View.SetScrollingRegion(Model.SensorOriginPoint, Model.SensorEndPoint);
      View.VerticalScrollSize           = Model.VerticalScrollSize;
      View.HorizontalScrollSize         = Model.HorizontalScrollSize;
      View.ScrollItemUnderPointer       = Model.ScrollItemUnderPointer;
      // The two selection options are opposites, so the second view flag is the negation of the
      // model's single setting.
      View.ScrollSelectedItem           = !Model.ScrollItemUnderPointer;
      SetCrosshairState();
    }

    public void toggleIsEnabledVerticalScrolling() {
        fireSetVerticalScroll();
    }

    public void toggleIsEnabledHorizontalScrolling() {
        fireSetHorizontalScroll();
    }

    /// <summary>
    /// Coasting and edge motion sit in both axes' flag sets, so changing either reissues the
    /// horizontal and then the vertical command.
    /// </summary>
    public void toggleIsEnabledCoasting() {
        fireSetBothScrolls();
    }

    public void toggleIsEnabledEdgeMotion() {
        fireSetBothScrolls();
    }

    private void fireSetBothScrolls() {
        fireSetHorizontalScroll();
        fireSetVerticalScroll();
    }

    private void fireSetVerticalScroll() {
        EventTrigger.fire(Model.newCommandToSetVerticalScrollingWith(getScrollingFlagsFor(View.IsEnabledVerticalScrolling)));
    }

    private void fireSetHorizontalScroll() {
        EventTrigger.fire(Model.newCommandToSetHorizontalScrollingWith(getScrollingFlagsFor(View.IsEnabledHorizontalScrolling)));
    }

    /// <summary>
    /// Each axis command carries all three flags read from the view: key 1 holds that axis's
    /// switch, 4 coasting and 2 edge motion; vertical on, coasting off and edge motion on gives
    /// {1:true, 4:false, 2:true}.
    /// </summary>
    private Dictionary<int, bool> getScrollingFlagsFor(bool scrollValue) {
        return new Dictionary<int, bool> { 
          { 1, scrollValue },
          { 4, View.IsEnabledCoasting },
          { 2, View.IsEnabledEdgeMotion },
        };
    }

    public void setScrollingSpeed() {
      // One speed control drives both axes, so two commands fire, vertical first.
      EventTrigger.fire(Model.newCommandToSetVerticalScrollingSpeedWith(View.ScrollingSpeed));
      EventTrigger.fire(Model.newCommandToSetHorizontalScrollingSpeedWith(View.ScrollingSpeed));
    }

    public void setVerticalScrollSize() {
      EventTrigger.fire(Model.newCommandToSetVerticalScrollSizeWith(View.VerticalScrollSize));
    }

    public void setHorizontalScrollSize() {
      EventTrigger.fire(Model.newCommandToSetHorizontalScrollSizeWith(View.HorizontalScrollSize));
    }

    public void toggleScrollItemUnderPointer() {
        EventTrigger.fire(Model.newCommandToSetScrollItemUnderPointerWith(getScrollingSelectionFlagsWith(View.ScrollItemUnderPointer)));
    }

    private Dictionary<int, bool> getScrollingSelectionFlagsWith(bool value) {
        return new Dictionary<int, bool> {
          { 8, value }
        };
    }

    private void crosshairLocationChanged(object sender, EventArgs e) {
      SetCrosshairState();
    }

    private void SetCrosshairState() {
      View.ShowCrosshair(Model.IsFingerPresent);
      // Location is pushed only while a finger is present; otherwise the crosshair is hidden and
      // its last location left as it was.
      if (Model.IsFingerPresent) {
        View.SetCrosshairLocation(Model.FingerLocation);
      }
    }

    public void WatchFingerContacts() {
      Model.RegisterFingerLocationChanged(crosshairLocationChanged);
    }
  }
}

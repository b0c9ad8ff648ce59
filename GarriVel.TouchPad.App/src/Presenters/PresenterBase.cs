/*
 * Holds the model, view and event trigger that concrete presenters share, as settable properties.
 */
using GarriVel.TouchPad.App.Helpers;

namespace GarriVel.TouchPad.App.Presenters {
  public abstract class PresenterBase<M, V> : Presenter<M, V> {
    public M Model { get; set; }
    public V View { get; set; }
    public EventTrigger EventTrigger { get; set; }
  }
}

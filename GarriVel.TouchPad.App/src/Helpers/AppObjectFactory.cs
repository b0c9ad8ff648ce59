/*
 * Wires up the touchpad screen: builds a TouchPadPresenter around the given view with a new
 * command container, a view repository backed by a view factory, and restore-default and persist
 * commands from the domain ObjectFactory.
 */
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.App.Views.Classes;
using GarriVel.TouchPad.Domain.Classes;

namespace GarriVel.TouchPad.App.Helpers {
  public class AppObjectFactory {
    public static TouchPadPresenter NewTouchPadPresenter(TouchPadView view) {
      return new TouchPadPresenter { View = view, CommandContainer = new CommandContainerClass(), ViewRepository = NewViewRepository()
      , RestoreValues = ObjectFactory.NewRestoreDefaultCommand(), MakePersistent = ObjectFactory.NewPersistentStateCommand()
      };
    }
    public static ViewRepository NewViewRepository() {
      return new ViewRepositoryClass { ViewFactory = new ViewFactoryClass() };
    }
  }
}

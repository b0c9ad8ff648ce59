/*
 * Instance-level builders that ObjectFactory's static methods forward to. Plugging another
 * implementation changes what every such static call returns.
 */
namespace GarriVel.TouchPad.Domain.Classes
{
    public interface ObjectFactoryPlug
    {
        NavigationService newNavigationService();
        
        TappingService newTappingService();

        SensitivityService newSensitivityService();

        VirtualScrollingService newVirtualScrollingService();

        RestoreDefaultCommand newRestoreDefaultCommand();

        PersistentDataService newPersistentDataService();

        PersistentStateCommand newPersistentStateCommand();
    }
}

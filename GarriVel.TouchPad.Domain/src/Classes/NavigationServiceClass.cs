/*
 * Empty NavigationService implementation that the object factory returns by default.
 */
namespace GarriVel.TouchPad.Domain.Classes
{
    public class NavigationServiceClass : NavigationService {}
}

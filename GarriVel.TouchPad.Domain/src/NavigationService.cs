namespace GarriVel.TouchPad.Domain
{
    /// <summary>
    /// The navigation page's service; it reads and writes nothing.
    /// </summary>
    public interface NavigationService
    {
    }
}

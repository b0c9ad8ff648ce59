/*
 * Shared base for services: it holds the touchpad API that subclasses call through, set by
 * injection.
 */
namespace GarriVel.TouchPad.Domain
{
    public abstract class BaseService : Service
    {
        protected TouchPadAPI api;

        public TouchPadAPI API { set { api = value; } }
    }
}

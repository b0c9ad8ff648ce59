/*
 * Generic wrapper that exposes the wrapped object as Core.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IWrap<I>
	{
		I Core
		{
			get;
		}
	}
}

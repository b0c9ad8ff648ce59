/*
 * Reports how many seconds have passed since the last user input.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IInputController
	{
		int getSecondsSinceLastUserInput();
	}
}

/*
 * Maps a units label and converts int or uint values to a given unit.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IUnitsConverter
	{
		string getUnits(string units);
		int convertTo(string unit, int value);
		uint convertTo(string unit, uint value);
	}
}

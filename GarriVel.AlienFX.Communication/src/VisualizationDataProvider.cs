/*
 * Factory contract that builds a VisualizationData from reset modifiers, tempo, a power-override
 * flag and raw byte[] packets.
 */
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;


namespace GarriVel.AlienFX.Communication
{
    public interface VisualizationDataProvider
    {
        VisualizationData NewVisualizationData(ResetModifiers resetModifiers, int tempo, bool overridePowerState, List<byte[]> packets);
    }
}

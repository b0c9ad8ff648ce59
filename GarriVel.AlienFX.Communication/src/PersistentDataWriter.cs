/*
 * Writing contract for persistent board data: model name, visualizations stored or cleared per
 * DataID, and dimming settings including brightness.
 */
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Communication
{
    public interface PersistentDataWriter
    {
        bool WriteModel(string modelName);
        bool WriteVisualization(DataID id, VisualizationData data);
        bool ClearVisualization(DataID id);
        bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness);
    }
}

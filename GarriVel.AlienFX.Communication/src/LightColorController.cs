/*
 * Two color-setting contracts: one for a whole-device visualization, and a keypad variant that
 * either writes under a DataID or sets real-time color.
 */
using GarriVel.MasterIOBoard.Communication;


namespace GarriVel.AlienFX.Communication
{
    public interface LightColorController
    {
        bool SetVisualization(VisualizationData data);
    }

    public interface KeypadColorController
    {
        bool WriteRealTimeColor(DataID id, VisualizationData data);
        bool SetRealTimeColor(VisualizationData data);
    }
}

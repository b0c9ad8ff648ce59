/*
 * Reading contract for board-stored data, where the model string and firmware version come back
 * through out parameters beside a bool.
 */
using System.Collections.Generic;


namespace GarriVel.AlienFX.Communication
{
    public interface PersistentDataReader
    {
        bool ReadModelFromBoard(out string response);
        bool GetFirmwareVersion(out int version);
        bool DefaultLigthsAreEqualTo(List<uint> data);
        bool CanReadLigthsColors();
    }
}

/*
 * Holds four integer-to-integer maps for devices, groups, visualizations and zones. Each map
 * reference is fixed, but its entries can still change.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools
{
    public class Changes
    {
        public readonly Dictionary<int, int> Devices = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Groups = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Visualizations = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Zones = new Dictionary<int, int>();
    }
}

// Stand-in for the GPU API (nvapi): the one GPU, which supports power levels and keeps the soft limit set for each
// power source. Compiled into GarriVel.AlienFusion.Domain, where ClassFactory creates it.
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
    public class NvAPI : INvAPI
    {
        private static readonly Dictionary<NV_PWR_SOURCE, NV_LEVEL> softLimits = new Dictionary<NV_PWR_SOURCE, NV_LEVEL>();

        public NV_STATUS Status { get; private set; }

        public bool canInitialize()
        {
            Status = NV_STATUS.NVAPI_OK;
            return true;
        }

        public bool isPowerMizerSupported()
        {
            return true;
        }

        public void setPowerMizerSoftLimit(NV_PWR_SOURCE source, NV_LEVEL level)
        {
            softLimits[source] = level;
        }

        /// <summary>The soft limit set for the source; the balanced one before any is set.</summary>
        public NV_LEVEL getPowerMizerInfo(NV_PWR_SOURCE source, NV_SELECT select)
        {
            NV_LEVEL level;
            return softLimits.TryGetValue(source, out level) ? level : NV_LEVEL.NVAPI_PWR_MZR_SOFT_LIMIT_BAL;
        }
    }
}

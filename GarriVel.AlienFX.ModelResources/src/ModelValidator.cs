/*
 * Checks a model name against the DeviceModels enum, and rejects its Unsupported member.
 */
using System;

namespace GarriVel.AlienFX.ModelResources
{
    public static class ModelValidator
    {
        public static bool IsModelDefined(string model)
        {
            return Enum.IsDefined(typeof(DeviceModels),model);
        }

        public static bool IsSupported(string model)
        {
            // Only exact, case-sensitive names pass IsModelDefined, so "Unsupported" gives false,
            // as does "m11x".
            return IsModelDefined(model) && model.ToLower()!=DeviceModels.Unsupported.ToString().ToLower();
        }
    }
}

/*
 * Lists the known model names and tests strings against them; Unsupported and Generic name the
 * fallback resources that the readers use.
 */
namespace GarriVel.AlienFX.ModelResources.Domain
{
    using System;

    public enum DeviceModels
    {
        Unsupported,
        Generic,
        Merciless,
        Tanaris,
        Aurora,
        AuroraALX,
        Area51,
        Area51ALX,
        M11x,
        M11xR3,
        M14x,
        M15x,
        M17x,
        M17xR3,
        M18x,
        Cyberel13,
        Cyberel14,
        Cyberel15,
        Cyberel17,
        Cyberel17R2,
        Cyberel18,
        Andromeda,
        ASM100,
        Area51R2,
        GraphicsAmplifier,
        Ufo1,
        PredatorRoy
    }

    public static class ModelValidator
    {
        public static bool IsModelDefined(string model)
        {
            // Enum.IsDefined compares the exact, case-sensitive member name, so m17x is not
            // defined, and a null model throws ArgumentNullException.
            return Enum.IsDefined(typeof(DeviceModels), model);
        }

        public static bool IsSupported(string model)
        {
            // True for any defined name except Unsupported.
            return IsModelDefined(model) && model.ToLower() != DeviceModels.Unsupported.ToString().ToLower();
        }
    }
}

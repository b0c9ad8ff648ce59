/*
 * Names the device models; Unsupported is zero and stands for any unrecognized model.
 */
namespace GarriVel.AlienFX.ModelResources
{
    public enum DeviceModels 
    {
        Unsupported = 0,
        Merciless,
        Tanaris,
        Aurora,
        AuroraALX,
        Area51,
        Area51ALX,
		M15x,
        M17x,
		M11x
    }
}

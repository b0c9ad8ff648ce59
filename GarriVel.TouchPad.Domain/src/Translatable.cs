/*
 * One-method contract: translate, with no parameters and no result.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface Translatable
    {
        void translate();
    }
}

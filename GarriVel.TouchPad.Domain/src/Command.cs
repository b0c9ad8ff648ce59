/*
 * Single-method command contract; setting changes, the restore and the persist actions all run
 * through execute.
 */
namespace GarriVel.TouchPad.Domain
{
    public interface Command
    {
        void execute();
    }
}

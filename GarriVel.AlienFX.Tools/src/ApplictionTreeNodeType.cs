/*
 * Two kinds of node in an application tree: a folder or an application.
 */
namespace GarriVel.AlienFX.Tools
{
    public enum ApplictionTreeNodeType
    {
        Folder,
        Application
    }
}

/*
 * Lists acquisition states; Idle, declared first, is the enum's default value.
 */
namespace RENDARIO.Applications.Tiling.Interfaces
{
    public enum TileAcquisitionState
    {
        Idle,
        Paused,
        Running
    }
}

namespace RENDARIO.Applications.Tiling.Interfaces
{
    /// <summary>
    /// Factory to create tile acquisition engines which are specific to the underlying imaging system.
    /// </summary>
    public interface ITileAcquisitionFactory
    {
        /// <summary>
        /// Each call returns an engine bound to the imaging system this factory serves.
        /// </summary>
        ITileAcquisition Create();
    }
}

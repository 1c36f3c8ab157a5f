using System;
using Rendario.Imaging;

namespace RENDARIO.Applications.Tiling.Interfaces
{
    /// <summary>
    /// Define the contract of tiling for the recipe
    /// </summary>
    public interface ITileRecipeExchangeContract
    {
        /// <summary>
        /// At first we need to define the tiles to be imaged
        /// Then give the position of each tile
        /// Responsible for setting the tile position
        /// </summary>
        void TileStart(uint row, uint column);

        /// <summary>
        /// Called once a tile's image exists, passing the image together with the filename it is
        /// stored under.
        /// </summary>
        void TileComplete(uint row, uint column, AdornedImage image, string filename);

        /// <summary>
        /// Reports a failure as an exception object, not as a thrown error.
        /// </summary>
        void Error(Exception exception);

        void SetCurrentActivityMessage(string activityDescription);
    }
}

// Stand-in for the maker's Rendario.Imaging library, which is not to be had here: one tile's
// image, its size and its pixel bytes.
namespace Rendario.Imaging
{
    public class AdornedImage
    {
        public AdornedImage(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            Data = data;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public byte[] Data { get; private set; }
    }
}

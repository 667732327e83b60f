/*
 * Owns an off-screen SkiaSharp bitmap and a canvas that draws into it; Update disposes the old
 * pair, adopts the new bitmap and clears it.
 */
using SkiaSharp;

namespace EvroTro.Pages.GamePage
{
    public class Visualizer4BackBuffer
    {
        private SKBitmap backBuffer;
        private SKCanvas canvas;

        public SKBitmap Bitmap => backBuffer;
        public SKCanvas Canvas => canvas;

        public void Update(SKBitmap bitmap)
        {
            canvas?.Dispose();
            backBuffer?.Dispose();

            backBuffer = bitmap;

            // A null bitmap leaves both Bitmap and Canvas null.
            if (bitmap != null)
            {
                canvas = new SKCanvas(Bitmap);
                Canvas.Clear();
            }
            else
                canvas = null;
        }
    }
}

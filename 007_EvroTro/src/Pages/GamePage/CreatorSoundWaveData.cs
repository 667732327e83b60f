/*
 * Pairs a wave rectangle of target ranges with a point for block positions.
 */
using EvroTro.Views;
using SkiaSharp;

namespace EvroTro.Pages.GamePage
{
    public class CreatorSoundWaveData
    {
        public WaveRectangle TargetRanges;
        public SKPoint BlocksPoint;
    }
}

/*
 * Turns raw image bytes into a compressed byte array.
 */
namespace EvroTro.Interfaces
{
    public interface IImageCompress
    {
        byte[] ImageCompressor(byte[] imageAsByte);
    }
}

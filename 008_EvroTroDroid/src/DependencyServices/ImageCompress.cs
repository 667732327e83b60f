/*
 * Shrinks an image for upload by re-encoding it as JPEG, and returns null when it cannot get under
 * the size limit. ImageCompressor decodes the bytes once and tries quality 50 through
 * checkImageSize. Only when that result is too large does it retry the same bitmap at quality 25.
 */
using Android.Graphics;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTro.Interfaces;

namespace EvroTro.Droid.DependencyServices
{
    public class ImageCompress : IImageCompress
    {
        private byte[] imageCompressByte;
        /// <summary>
        /// 1048576 bytes is 1 MiB; a result is returned only when its length is at or below this.
        /// </summary>
        private readonly long allowedBytes = 1048576;
        public ImageCompress()
        {
        }

        public byte[] ImageCompressor(byte[] imageAsByte)
        {
            var imageBitmap = BitmapFactory.DecodeByteArray(imageAsByte, 0, imageAsByte.Length);
            // For example, an image that is 1.4 MiB at quality 50 but 0.7 MiB at 25 returns the
            // quality-25 bytes. One that is over the limit at both qualities returns null.
            var imageCompressBytes = checkImageSize(imageBitmap, 50);
            if (imageCompressBytes.Length > allowedBytes)
            {
                var imageCompressBytes2 = checkImageSize(imageBitmap, 25);
                if(imageCompressBytes2.Length > allowedBytes)
                {
                    imageCompressByte = null;
                }
                else
                {
                    imageCompressByte = imageCompressBytes2;
                }
              
            }
            else
            {
                imageCompressByte = imageCompressBytes;
            }

            return imageCompressByte;


        }

        /// <summary>
        /// Encodes the whole bitmap in memory at the given JPEG quality (0 to 100) and returns the
        /// encoded bytes.
        /// </summary>
        public byte[] checkImageSize(Bitmap bitmap, int quality)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, quality, ms);
                return ms.ToArray();
            }
        }


    }
}

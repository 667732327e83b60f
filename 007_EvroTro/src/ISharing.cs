/*
 * Declares a sharing contract: two synchronous share actions, an image path getter, and two
 * awaitable image shares.
 */
using System.Threading.Tasks;

namespace EvroTro
{
    public interface ISharing
    {
        void SharingByWhatsApp();
        void ShareApp();
        string GetImagePath();
        Task ShareAchievementImages(string badges);
        Task ShareWordImage(byte[] img);
    }
}

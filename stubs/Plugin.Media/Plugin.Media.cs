// Stand-in for Xam.Plugin.Media: the photo picker of a headless device, written from EvroTro's call sites
// only. The user's pick is the file named by the environment variable EVROTRO_PICK_PHOTO; with it unset,
// empty or naming no file, the picker is cancelled (null).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    /// <summary>A picked file; each GetStream call opens it anew for reading.</summary>
    public class MediaFile
    {
        private readonly string path;

        public MediaFile(string path)
        {
            this.path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public Stream GetStream()
        {
            return File.OpenRead(path);
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();

        Task<MediaFile> PickPhotoAsync();
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    internal sealed class MediaImplementation : IMedia
    {
        public const string PickPhotoVariable = "EVROTRO_PICK_PHOTO";

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync()
        {
            var path = Environment.GetEnvironmentVariable(PickPhotoVariable);
            return Task.FromResult(string.IsNullOrWhiteSpace(path) || !File.Exists(path) ? null : new MediaFile(Path.GetFullPath(path)));
        }
    }
}

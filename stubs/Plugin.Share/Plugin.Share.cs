// Stand-in for Plugin.Share: there is no share sheet here, so Share records the message for tests to read
// (ShareImplementation.LastMessage) and reports it shared; written from EvroTro's call sites only.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();
    }

    public sealed class ShareImplementation : IShare
    {
        /// <summary>Test hook: the last message passed to Share, or null.</summary>
        public static ShareMessage LastMessage { get; private set; }

        public Task<bool> Share(ShareMessage message)
        {
            LastMessage = message ?? throw new ArgumentNullException(nameof(message));
            return Task.FromResult(true);
        }
    }
}

// Stand-in for Plugin.StoreReview: there is no app store here, so opening the store page and asking for an
// in-app review are recorded for tests to read (StoreReviewImplementation.OpenedAppIds, .ReviewRequests);
// written from EvroTro's call sites only.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.StoreReview.Abstractions;

namespace Plugin.StoreReview.Abstractions
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);

        Task RequestReview(bool testMode = false);
    }
}

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }

    public sealed class StoreReviewImplementation : IStoreReview
    {
        private static readonly List<string> opened = new List<string>();
        private static readonly List<bool> requests = new List<bool>();

        /// <summary>Test hook: the app ids whose store page was opened, oldest first.</summary>
        public static IReadOnlyList<string> OpenedAppIds
        {
            get
            {
                lock (opened)
                {
                    return opened.ToArray();
                }
            }
        }

        /// <summary>Test hook: the testMode of each review request, oldest first.</summary>
        public static IReadOnlyList<bool> ReviewRequests
        {
            get
            {
                lock (requests)
                {
                    return requests.ToArray();
                }
            }
        }

        public void OpenStoreReviewPage(string appId)
        {
            lock (opened)
            {
                opened.Add(appId);
            }
        }

        public Task RequestReview(bool testMode = false)
        {
            lock (requests)
            {
                requests.Add(testMode);
            }

            return Task.CompletedTask;
        }
    }
}

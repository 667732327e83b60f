// The replacement of the EvroTro REST server (a stand-in): in-memory players, tokens, bound accounts, library, stars, orders and logs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroTroServer
{
    public sealed class Player
    {
        public int Id;
        public string GuestId;
        public string Token;
        public string DeviceId;
        public string MobilePlatform;
        public bool IsCn;
        public string UserName;
        public string ProfileImage;
        public string AppVersion;
        public int BindTypeId;
        public string BindUserId;
        public string BindUsername;
        public string BindAccessToken;
        public string BindInfo;
        public string SignInId;
        public readonly HashSet<int> Library = new HashSet<int>();
        public readonly Dictionary<int, int> Stars = new Dictionary<int, int>();
        public readonly List<Purchase> Purchases = new List<Purchase>();

        public bool IsBound => !string.IsNullOrEmpty(BindUserId);
    }

    public sealed record Purchase(string ProductId, string PurchaseToken, DateTime At);

    public sealed record Order(string OrderId, int PlayerId, string ProductId, DateTime At);

    public sealed record LogEntry(int PlayerId, int TypeId, string Info, string AppVersion, DateTime At);

    public sealed record SharedFiles(string Id, int PlayerId, int WordId, byte[] Image, byte[] Audio);

    public static class ServerState
    {
        public static readonly object Gate = new object();
        public static readonly Catalogue Catalogue = Catalogue.Load();
        public static readonly List<Player> Players = new List<Player>();
        public static readonly Dictionary<int, int> Downloads = new Dictionary<int, int>();
        public static readonly Dictionary<string, Order> Orders = new Dictionary<string, Order>();
        public static readonly List<LogEntry> Notifications = new List<LogEntry>();
        public static readonly List<LogEntry> TransactionFailLogs = new List<LogEntry>();
        public static readonly Dictionary<string, SharedFiles> Shares = new Dictionary<string, SharedFiles>();
        static int _nextId = 100000;

        public static string NewToken() => Guid.NewGuid().ToString("N");

        public static int NextId()
        {
            lock (Gate)
            {
                return ++_nextId;
            }
        }

        public static Player AddGuest(string platform, string deviceId, bool isCn)
        {
            lock (Gate)
            {
                var id = ++_nextId;
                var player = new Player
                {
                    Id = id,
                    GuestId = id.ToString(),
                    Token = NewToken(),
                    DeviceId = deviceId,
                    MobilePlatform = platform,
                    IsCn = isCn,
                };
                Players.Add(player);
                return player;
            }
        }

        public static Player FindByToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            lock (Gate)
            {
                return Players.FirstOrDefault(p => p.Token == token);
            }
        }

        public static Player FindBound(int typeId, string userId)
        {
            lock (Gate)
            {
                return Players.FirstOrDefault(p => p.IsBound && p.BindUserId == userId && (typeId == 0 || p.BindTypeId == typeId));
            }
        }

        /// <summary>
        /// The only way to mark a purchase as paid: a test calls this in-process. No route, setting or option reaches it.
        /// Returns false when no player holds the token.
        /// </summary>
        public static bool RecordPurchase(string token, string productId, string purchaseToken)
        {
            var player = FindByToken(token);
            if (player == null)
            {
                return false;
            }
            lock (Gate)
            {
                player.Purchases.Add(new Purchase(productId, purchaseToken, DateTime.UtcNow));
            }
            return true;
        }

        public static bool HasPurchase(Player player, string productId, string purchaseToken)
        {
            lock (Gate)
            {
                return player.Purchases.Any(p => p.ProductId == productId
                    && (p.PurchaseToken == null || p.PurchaseToken == purchaseToken));
            }
        }

        public static string[] ProductIds(Player player)
        {
            lock (Gate)
            {
                return player.Purchases.Select(p => p.ProductId).Distinct().ToArray();
            }
        }
    }
}

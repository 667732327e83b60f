// The replacement of the EvroTro REST server (a stand-in): every route IEvroTroApi declares, answered from ServerState.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace EvroTroServer
{
    public static class ApiRoutes
    {
        public const string TokenInvalid = "1001";
        public const string BadRequest = "2000";

        static Catalogue Cat => ServerState.Catalogue;

        public static void Map(WebApplication app)
        {
            app.MapGet("/Profile/AddNewGuest", (RequestDelegate)AddNewGuest);
            app.MapPost("/register", (RequestDelegate)Register);

            Post(app, "/profile/UpdateUser", UpdateUser);
            Post(app, "/Profile/LogoutUser", Logout);
            Post(app, "/Profile/CheckHasBindAccountV2", c => ServerHost.Ok(c.Player.IsBound));
            Post(app, "/Profile/BindAccountV3", BindAccount);
            Post(app, "/Profile/UnbindAccountV2", Unbind);
            Post(app, "/Profile/NotifyServer", NotifyServer);
            Post(app, "/Profile/WechatLogin", WechatLogin);

            Post(app, "/storepackages/GetContentVersion", c => ServerHost.Ok(Cat.ContentVersion));
            Post(app, "/storepackages/GetAllStorePackagesV2", GetStore);
            Post(app, "/storepackages/GetStorePackagesFromDateTimeV2", GetChangedPackages);
            Post(app, "/storepackages/GetStorePackagesByLanguageIdAndPackageLevel", GetByLanguageAndLevel);
            Post(app, "/storepackages/GetStorePackagesDownloadWordsDetails", GetWordsDetails);
            Post(app, "/creators/getallcreators", c => ServerHost.Ok(Cat.Creators.Select(x => Catalogue.Creator(x, c.MediaBase("images")))));
            Post(app, "/packageswords/getallwordsV2", c => ServerHost.Ok(Cat.Words.Select(Catalogue.PackageWord)));
            Post(app, "/packageswords/GetWordsByPackageId", c => ServerHost.Ok(Cat.Words.Where(w => w.PackageId == c.Int("Id")).Select(Catalogue.PackageWord)));

            Post(app, "/mypackages/RemoveMyPackages", RemoveMyPackage);
            Post(app, "/mypackages/AddAchievementStar", AddAchievementStar);
            Map(app, "PUT", "/sharing/SendFilesForSharing", SendFilesForSharing);

            Post(app, "/Pay/GetNewOrder", GetNewOrder);
            Post(app, "/Pay/GenerateAliPayOrder", GenerateAliPayOrder);
            Post(app, "/Pay/GenerateWechatOrder", GenerateWechatOrder);
            Post(app, "/Pay/GetUserPurchase", GetUserPurchase);
            Post(app, "/Pay/GooglePlayBillingVerifyReceipt", VerifyReceipt);
            Post(app, "/Pay/AppleVerifyReceipt", VerifyReceipt);
            Post(app, "/Pay/AddTransactionFailLog", AddTransactionFailLog);
        }

        static void Post(WebApplication app, string path, Func<Call, IResult> handler) => Map(app, "POST", path, handler);

        // Reads the JSON body, finds the player by its "Token" (unknown → "1001") and runs the handler.
        static void Map(WebApplication app, string verb, string path, Func<Call, IResult> handler)
        {
            app.MapMethods(path, new[] { verb }, (RequestDelegate)(async http =>
            {
                var body = await ServerHost.ReadBody(http.Request);
                var player = ServerState.FindByToken(Call.Text(body, "Token"));
                var result = player == null ? ServerHost.Fail(TokenInvalid) : handler(new Call(http.Request, body, player));
                await result.ExecuteAsync(http);
            }));
        }

        static async Task AddNewGuest(HttpContext http)
        {
            var query = http.Request.Query;
            int.TryParse(query["pIs_CN"], out var isCn);
            var player = ServerState.AddGuest(query["pMobilePlatform"], query["pDeviceId"], isCn != 0);
            await ServerHost.Ok(new { token = player.Token, guest_Id = player.GuestId }).ExecuteAsync(http);
        }

        // 001 EvroTroAuth: registers the device with the first sign-in id it names (mobile, Google, Facebook, WeChat); the
        // same id again gets its player back. Answers the profile 001 reads (Token, Player_Id, UserName, AvatarName, Email).
        static async Task Register(HttpContext http)
        {
            var body = await ServerHost.ReadBody(http.Request);
            var signInId = new[] { "Mobile", "Google", "Facebook_User_Id", "WeChat_User_Id" }
                .Select(n => Call.Text(body, n)).FirstOrDefault(t => !string.IsNullOrEmpty(t) && t != "0");
            Player player;
            lock (ServerState.Gate)
            {
                player = signInId == null ? null : ServerState.Players.FirstOrDefault(p => p.SignInId == signInId);
            }
            if (player == null)
            {
                player = ServerState.AddGuest(null, Call.Text(body, "Device_Id"), false);
            }
            object profile;
            lock (ServerState.Gate)
            {
                player.SignInId = signInId;
                player.UserName ??= signInId;
                player.Token ??= ServerState.NewToken();
                profile = new { player.Token, Player_Id = player.Id, player.UserName, AvatarName = player.ProfileImage ?? string.Empty, Email = string.Empty };
            }
            await ServerHost.Ok(profile).ExecuteAsync(http);
        }

        static IResult UpdateUser(Call c)
        {
            lock (ServerState.Gate)
            {
                c.Player.UserName = c.Text("username") ?? c.Player.UserName;
                c.Player.ProfileImage = c.Text("profile_image") ?? c.Player.ProfileImage;
            }
            return ServerHost.Ok(null);
        }

        static IResult Logout(Call c)
        {
            lock (ServerState.Gate)
            {
                c.Player.Token = null;
            }
            return ServerHost.Ok(new { transaction = "logout-" + ServerState.NextId() });
        }

        // Binds an outside account to the caller, or restores the player that account is already bound to.
        static IResult BindAccount(Call c)
        {
            var typeId = c.Int("bind_account_type_id");
            var userId = c.Text("bind_account_user_id");
            if (typeId == 0 || string.IsNullOrEmpty(userId))
            {
                return ServerHost.Ok(new { IsBindSuccess = false, IsRestore = false });
            }
            var owner = ServerState.FindBound(typeId, userId);
            var target = owner ?? c.Player;
            lock (ServerState.Gate)
            {
                target.BindTypeId = typeId;
                target.BindUserId = userId;
                target.BindUsername = c.Text("bind_account_username") ?? string.Empty;
                target.BindAccessToken = c.Text("bind_account_access_token") ?? string.Empty;
                target.BindInfo = c.Text("bind_account_info");
                if (owner == null || owner == c.Player)
                {
                    return ServerHost.Ok(new { IsBindSuccess = true, IsRestore = false });
                }
                owner.Token ??= ServerState.NewToken();
            }
            return ServerHost.Ok(new
            {
                IsBindSuccess = true,
                IsRestore = true,
                PlayerInfo = new
                {
                    token = owner.Token,
                    guest_id = owner.GuestId,
                    bind_account_type_id = owner.BindTypeId,
                    bind_account_user_id = owner.BindUserId,
                    bind_account_username = owner.BindUsername,
                    bind_account_access_token = owner.BindAccessToken,
                    product_id = ServerState.ProductIds(owner),
                },
            });
        }

        static IResult Unbind(Call c)
        {
            lock (ServerState.Gate)
            {
                if (!c.Player.IsBound)
                {
                    return ServerHost.Ok(false);
                }
                c.Player.BindTypeId = 0;
                c.Player.BindUserId = null;
                c.Player.BindUsername = null;
                c.Player.BindAccessToken = null;
                c.Player.BindInfo = null;
            }
            return ServerHost.Ok(true);
        }

        static IResult NotifyServer(Call c)
        {
            var entry = new LogEntry(c.Player.Id, c.Int("notify_server_type_id"), c.Text("notify_server_info"), c.Text("notify_server_app_version"), DateTime.UtcNow);
            lock (ServerState.Gate)
            {
                ServerState.Notifications.Add(entry);
                c.Player.AppVersion = entry.AppVersion ?? c.Player.AppVersion;
            }
            return ServerHost.Ok(null);
        }

        // Stands in for WeChat's own service: the profile is derived from the access code alone.
        static IResult WechatLogin(Call c)
        {
            var code = c.Text("wechat_access_code");
            if (string.IsNullOrEmpty(code))
            {
                return ServerHost.Fail(BadRequest);
            }
            // Here the same code always gives the same openid and unionid, and a code can be
            // exchanged any number of times; a WeChat auth code is good for one exchange only, and
            // WeChat's openid is not built from it. With SignedInPerson set in the WeChat stub,
            // repeated sign-ins therefore land on one profile.
            var openid = "wx-" + code;
            var unionid = "wxu-" + code;
            return ServerHost.Ok(new
            {
                openid,
                nickname = "WeChat " + Hash(code).Substring(0, 6),
                sex = "0",
                province = "",
                city = "",
                country = "CN",
                headimgurl = c.MediaBase("images") + "avatar.png",
                unionid,
                privilege = Array.Empty<string>(),
                AccessTokenModel = new
                {
                    access_token = "wxat-" + code,
                    expires_in = 7200,
                    refresh_token = "wxrt-" + code,
                    openid,
                    scope = "snsapi_userinfo",
                    unionid,
                },
            });
        }

        static object StoreView(SeedPackage p)
        {
            lock (ServerState.Gate)
            {
                ServerState.Downloads.TryGetValue(p.Id, out var downloads);
                return Catalogue.StorePackage(p, downloads);
            }
        }

        static IEnumerable<SeedPackage> ActivePackages => Cat.Packages.Where(p => p.IsActive)
            .OrderBy(p => p.LanguageId).ThenBy(p => p.Level).ThenBy(p => p.Sequence);

        // Store: {"Information":{"LastGetDateTime":…},"Packages":[StorePackage…]}.
        static IResult GetStore(Call c) => ServerHost.Ok(new
        {
            Information = new { LastGetDateTime = DateTime.UtcNow },
            Packages = ActivePackages.Select(StoreView).ToList(),
        });

        static IResult GetChangedPackages(Call c)
        {
            var since = c.Date("LastGetDateTime");
            var version = c.Int("ContentVersionNo");
            var owned = new HashSet<int>((c.Body["Packages"] as JsonArray ?? new JsonArray())
                .OfType<JsonObject>().Select(p => Call.Number(p, "PackageId")));
            var changed = ActivePackages.Where(p => p.DateTime.ToUniversalTime() > since || p.ContentVersion > version).ToList();
            return ServerHost.Ok(new[]
            {
                new
                {
                    LastGetDateTime = DateTime.UtcNow,
                    CurrentVerionNo = Cat.ContentVersion,
                    NewPackages = changed.Where(p => !owned.Contains(p.Id)).Select(StoreView).ToList(),
                    UpdatedPackages = changed.Where(p => owned.Contains(p.Id)).Select(StoreView).ToList(),
                    OverridePackages = false,
                    OverrideCreators = false,
                },
            });
        }

        static IResult GetByLanguageAndLevel(Call c)
        {
            var language = c.Int("language_id");
            var level = c.Int("package_level");
            var ipaOnly = c.Bool("is_navigate_from_ipa");
            return ServerHost.Ok(ActivePackages
                .Where(p => p.LanguageId == language && p.Level == level && (!ipaOnly || p.IsIpa))
                .Select(StoreView).ToList());
        }

        // Word details of one package; the download also puts the package in the caller's library.
        static IResult GetWordsDetails(Call c)
        {
            var id = c.Int("Id");
            var package = Cat.Packages.FirstOrDefault(p => p.Id == id);
            if (package == null)
            {
                return ServerHost.Fail(BadRequest);
            }
            lock (ServerState.Gate)
            {
                if (c.Player.Library.Add(id))
                {
                    ServerState.Downloads[id] = ServerState.Downloads.GetValueOrDefault(id) + 1;
                }
            }
            var audio = c.MediaBase("audio");
            var images = c.MediaBase("images");
            return ServerHost.Ok(new
            {
                packages_id = id,
                words_detail = Cat.Words.Where(w => w.PackageId == id).OrderBy(w => w.DialogSequence)
                    .Select(w => Catalogue.WordDetails(w, audio, images)).ToList(),
            });
        }

        static IResult RemoveMyPackage(Call c)
        {
            bool removed;
            lock (ServerState.Gate)
            {
                removed = c.Player.Library.Remove(c.Int("Id"));
            }
            return ServerHost.Ok(new { Transaction = (removed ? "removed-" : "absent-") + ServerState.NextId() });
        }

        static IResult AddAchievementStar(Call c)
        {
            lock (ServerState.Gate)
            {
                c.Player.Stars[c.Int("words_id")] = c.Int("words_star_count");
            }
            return ServerHost.Ok(null);
        }

        static IResult SendFilesForSharing(Call c)
        {
            var id = "s" + ServerState.NextId();
            var shared = new SharedFiles(id, c.Player.Id, c.Int("WordId"), c.Bytes("ImageFile"), c.Bytes("AudioFile"));
            lock (ServerState.Gate)
            {
                ServerState.Shares[id] = shared;
            }
            return ServerHost.Ok(c.MediaBase("share") + id + ".png");
        }

        static IResult GetNewOrder(Call c)
        {
            var order = new Order($"EO{DateTime.UtcNow:yyyyMMddHHmmss}{ServerState.NextId()}", c.Player.Id, c.Text("ProductId"), DateTime.UtcNow);
            lock (ServerState.Gate)
            {
                ServerState.Orders[order.OrderId] = order;
            }
            return ServerHost.Ok(order.OrderId);
        }

        static Order OwnOrder(Call c, string orderId)
        {
            lock (ServerState.Gate)
            {
                return orderId != null && ServerState.Orders.TryGetValue(orderId, out var order) && order.PlayerId == c.Player.Id ? order : null;
            }
        }

        static IResult GenerateAliPayOrder(Call c)
        {
            var order = OwnOrder(c, c.Text("user_order_id"));
            if (order == null)
            {
                return ServerHost.Fail(BadRequest);
            }
            var amount = c.Double("transactionAmount").ToString("0.00", CultureInfo.InvariantCulture);
            var biz = JsonSerializer.Serialize(new
            {
                out_trade_no = order.OrderId,
                total_amount = amount,
                subject = c.Text("productDesc") ?? c.Text("productId") ?? string.Empty,
                product_code = "QUICK_MSECURITY_PAY",
            });
            var content = "app_id=evrotro-stand-in&biz_content=" + Uri.EscapeDataString(biz)
                + "&charset=utf-8&method=alipay.trade.app.pay&sign_type=RSA2&timestamp="
                + Uri.EscapeDataString(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) + "&version=1.0";
            // The request says sign_type RSA2, but the sign here is only a Base64 SHA-256 digest
            // of the parameter string, made with no key. Alipay's RSA2 sign is a SHA256withRSA
            // signature made with the merchant's private key.
            return ServerHost.Ok(content + "&sign=" + Uri.EscapeDataString(Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(content)))));
        }

        static IResult GenerateWechatOrder(Call c)
        {
            var order = OwnOrder(c, c.Text("userOrderId"));
            if (order == null)
            {
                return ServerHost.Fail(BadRequest);
            }
            var nonce = Guid.NewGuid().ToString("N");
            var timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
            var prepay = "wx" + Hash(order.OrderId + nonce).Substring(0, 30);
            // Both prepay_id and sign are made locally. The sign is the first 32 hex digits of a
            // SHA-256 over noncestr, partnerid, prepayid and timestamp, in upper case. WeChat Pay
            // issues prepay ids from its unified-order service, and its app-pay sign also covers
            // appid and package and is keyed with the merchant's API key.
            return ServerHost.Ok(new
            {
                sign = Hash($"noncestr={nonce}&partnerid=evrotro-stand-in&prepayid={prepay}&timestamp={timestamp}").Substring(0, 32).ToUpperInvariant(),
                partner_id = "evrotro-stand-in",
                prepay_id = prepay,
                nonce_str = nonce,
                timestamp,
            });
        }

        // Products the player (or the player bound to bind_account_user_id) paid for; only ServerState.RecordPurchase adds one.
        static IResult GetUserPurchase(Call c)
        {
            var userId = c.Text("bind_account_user_id");
            var player = string.IsNullOrEmpty(userId) ? c.Player : ServerState.FindBound(0, userId) ?? c.Player;
            return ServerHost.Ok(ServerState.ProductIds(player));
        }

        static IResult VerifyReceipt(Call c) =>
            ServerHost.Ok(ServerState.HasPurchase(c.Player, c.Text("ProductId"), c.Text("PurchaseToken")));

        static IResult AddTransactionFailLog(Call c)
        {
            lock (ServerState.Gate)
            {
                ServerState.TransactionFailLogs.Add(new LogEntry(c.Player.Id, c.Int("payment_gateway_type_id"), c.Text("purchase_state"), c.Player.AppVersion, DateTime.UtcNow));
            }
            return ServerHost.Ok(null);
        }

        static string Hash(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }

    // One API call: the request, its JSON body (names matched without case) and the player its token names.
    public sealed record Call(HttpRequest Request, JsonObject Body, Player Player)
    {
        public string MediaBase(string kind) => ServerHost.MediaBase(Request, kind);

        public string Text(string name) => Text(Body, name);

        public int Int(string name) => Number(Body, name);

        public double Double(string name) => Body[name] is JsonValue v && v.GetValueKind() == JsonValueKind.Number ? v.GetValue<double>()
            : double.TryParse(Text(name), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;

        public bool Bool(string name) => Body[name] is JsonValue v && (v.GetValueKind() == JsonValueKind.True
            || (v.GetValueKind() == JsonValueKind.String && bool.TryParse(v.GetValue<string>(), out var b) && b));

        public DateTime Date(string name) => DateTime.TryParse(Text(name), CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var d) ? d : DateTime.MinValue;

        public byte[] Bytes(string name)
        {
            try
            {
                var text = Text(name);
                return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public static string Text(JsonObject body, string name) => body[name] is JsonValue v
            ? (v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString())
            : null;

        public static int Number(JsonObject body, string name) => body[name] is JsonValue v && v.GetValueKind() == JsonValueKind.Number
            ? (int)v.GetValue<double>()
            : int.TryParse(Text(body, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : 0;
    }
}

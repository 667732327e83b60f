// Tests of the replacement of the EvroTro REST server (a stand-in), through the app's own Refit client.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Services.Network;
using EvroTro.Services.Network.Models;
using EvroTroServer;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace EvroTro.Tests
{
    /// <summary>
    /// Starts the server once, in-process, on a free localhost port, and points EVROTRO_API_URL at it before
    /// EvroTroApiFactory is first touched (its static HttpClient reads the URL once). Runs alone, because the
    /// token every request sends is the global AppConstants.EvroTroApiToken.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free loopback port. The listener is stopped at once so the
        /// server can bind that same port.
        /// </summary>
        public ServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = $"http://localhost:{port}";
            // ServerHost.Start serves on BaseUrl inside this process; the returned app is kept so
            // that Dispose can stop it.
            App = ServerHost.Start(BaseUrl);
            Environment.SetEnvironmentVariable("EVROTRO_API_URL", BaseUrl);
        }

        public string BaseUrl { get; }

        public WebApplication App { get; }

        /// <summary>
        /// xunit calls this after the last test of the collection. It stops and then disposes the
        /// app, blocking on both because Dispose is synchronous.
        /// </summary>
        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            App.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running at the same time as other tests.
    /// ICollectionFixture gives every class marked [Collection(Name)] the same ServerFixture.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class ServerCollection : ICollectionFixture<ServerFixture>
    {
        public const string Name = "EvroTroServer";
    }

    [Collection(ServerCollection.Name)]
    public sealed class ServerApiTests
    {
        /// <summary>
        /// Kept only for BaseUrl, which the audio URL check uses.
        /// </summary>
        readonly ServerFixture _server;

        public ServerApiTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Creates a guest for the device id and checks that it got a token and an id. It then
        /// stores the token globally, replacing any earlier guest's, so later calls on the returned
        /// client act as this guest.
        /// </summary>
        static async Task<IEvroTroApi> NewGuestAsync(string deviceId)
        {
            var api = EvroTroApiFactory.BuildApiService();
            AppConstants.DeviceId = deviceId;
            var guest = await api.AddNewGuest("Android", deviceId, 0);
            Assert.True(guest.Success);
            Assert.False(string.IsNullOrEmpty(guest.Data.token));
            Assert.False(string.IsNullOrEmpty(guest.Data.guest_Id));
            AppConstants.EvroTroApiToken = guest.Data.token;
            return api;
        }

        [Fact]
        public async Task GuestGetsPackagesWordsDetailsAndAudio()
        {
            var api = await NewGuestAsync("server-test-device");

            // Asks for language 1, level 1, then checks that every package returned carries
            // exactly those values.
            var packages = await api.GetStorePackagesByLanguageIdAndPackageLevel(new LanguageIdAndLevelModel { LanguageId = 1, PackageLevel = 1 });
            Assert.True(packages.Success);
            Assert.NotEmpty(packages.Data);
            Assert.All(packages.Data, p =>
            {
                Assert.Equal(1, p.LanguageId);
                Assert.Equal(1, p.PackageLavel);
            });

            var package = packages.Data.First();
            var words = await api.GetPackageWords(new PackageIdModel { Id = package.Id });
            Assert.True(words.Success);
            Assert.NotEmpty(words.Data);
            Assert.All(words.Data, w => Assert.Equal(package.Id, w.PackageId));

            var details = await api.GetDownloadWordsDetails(new PackageIdModel { Id = package.Id });
            Assert.True(details.Success);
            Assert.Equal(package.Id, details.Data.PackagesId);
            // Word ids are compared after sorting, so the details must cover the same words as the
            // word list, in any order.
            Assert.Equal(words.Data.Select(w => w.Id).OrderBy(i => i), details.Data.WordsDetails.Select(d => d.WordsId).OrderBy(i => i));

            var word = details.Data.WordsDetails.First();
            Assert.NotEmpty(word.WordsPattern);
            Assert.NotEmpty(word.WordsSubtitle);
            // Audio links are absolute and sit under the server's own media path, so the plain
            // HttpClient below can fetch them.
            Assert.StartsWith(_server.BaseUrl + "/media/audio/", word.WordsAudio.AudioFile);

            using var http = new HttpClient();
            var response = await http.GetAsync(word.WordsAudio.AudioFile);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var bytes = await response.Content.ReadAsByteArrayAsync();
            Assert.True(bytes.Length > 4);
            // An Ogg stream begins with the ASCII capture pattern "OggS", so the first four bytes
            // show the file is Ogg audio.
            Assert.Equal("OggS", Encoding.ASCII.GetString(bytes, 0, 4));
        }

        [Fact]
        public async Task UnknownTokenIsAnsweredWith1001()
        {
            var api = EvroTroApiFactory.BuildApiService();
            // The token is set after the client is built; the call below still sends it, because
            // each request reads the global token.
            AppConstants.EvroTroApiToken = "no-such-token";

            var response = await api.GetContentVersion(new RequestModel());

            Assert.False(response.Success);
            Assert.Equal("1001", response.ErrorMessage);
        }

        [Fact]
        public async Task ReceiptIsUnpaidUntilTheTestRecordsAPurchase()
        {
            var api = await NewGuestAsync("server-test-buyer");
            // The receipt's purchase token matches the one recorded below, so the same receipt is
            // verified before and after the purchase exists.
            var receipt = new InAppPurchaseVerifyModel { ProductId = AppConstants.GoogleProductId1Year, PurchaseToken = "receipt-1", PackageName = AppConstants.PackageName };

            var unpaid = await api.GooglePlayBillingVerify(receipt);
            Assert.True(unpaid.Success);
            // Verification succeeds as a call but answers false while nothing is recorded, and the
            // player's purchase list is empty.
            Assert.False(unpaid.Data);
            Assert.Empty((await api.GetUserPurchase(new BindAccountModel())).Data);

            Assert.True(ServerState.RecordPurchase(AppConstants.EvroTroApiToken, AppConstants.GoogleProductId1Year, "receipt-1"));

            Assert.True((await api.GooglePlayBillingVerify(receipt)).Data);
            // Once the purchase is recorded, the same receipt verifies true and the product
            // appears in the player's purchases.
            Assert.Contains(AppConstants.GoogleProductId1Year, (await api.GetUserPurchase(new BindAccountModel())).Data);
        }
    }
}

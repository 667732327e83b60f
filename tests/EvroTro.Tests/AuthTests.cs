// Jobs of the 001 auth services: EvroTro registration, mobile verification through the Sinch stand-in, Sinch request signing.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using EvroTro.Services.Auth;
using EvroTro.Services.Auth.Models;
using EvroTroServer;
using FreshMvvm;
using Xunit;

namespace EvroTro.Tests
{
    [Collection(ServerCollection.Name)]
    public class AuthTests
    {
        public AuthTests(ServerFixture server)
        {
        }

        [Fact]
        public void RegistrationReturnsTheKeptPlayersProfile()
        {
            AppHost.NewDevice();
            AppHost.Start();
            var auth = FreshIOC.Container.Resolve<IEvroTroAuth>();
            // A random 8-digit tail keeps this mobile number apart from players left on the shared
            // server by earlier runs. The upper bound of Next is exclusive.
            var mobile = "+4470" + Random.Shared.Next(10000000, 99999999);

            var profile = auth.GetEvroTroProfile(new RegistrationUserModel { Device_Id = "device-r1", Mobile = mobile }).Result;
            // A second registration with the same mobile from another device gets back the kept
            // player and token. The player's device stays the first one.
            var again = auth.GetEvroTroProfile(new RegistrationUserModel { Device_Id = "device-r2", Mobile = mobile }).Result;

            Assert.False(string.IsNullOrEmpty(profile.Token));
            var player = ServerState.FindByToken(profile.Token);
            Assert.Equal(player.Id, profile.Player_Id);
            Assert.Equal("device-r1", player.DeviceId);
            Assert.Equal(mobile, profile.UserName);
            Assert.Equal(profile.Player_Id, again.Player_Id);
            Assert.Equal(profile.Token, again.Token);
        }

        [Fact]
        public void MobileVerificationAcceptsOnlyTheIssuedCode()
        {
            AppHost.NewDevice();
            AppHost.Start();
            var mobileAuth = FreshIOC.Container.Resolve<IMobileAuth>();
            var phone = "+8613" + Random.Shared.Next(100000000, 999999999);

            var requested = mobileAuth.RequestVerificationCode(phone, "zh-CN").Result;
            string code;
            // The lock on the sent messages list guards it against the server thread that appends
            // to it.
            lock (SinchService.SentSms)
            {
                // The code is the first run of four digits in the last message sent to this
                // number.
                code = Regex.Match(SinchService.SentSms.Last(s => s.Number == phone).Text, @"\d{4}").Value;
            }
            // The wrong code always differs from the issued one: 1001 if the issued code is 1000,
            // otherwise 1000.
            var wrong = mobileAuth.VerifyCode(phone, code == "1000" ? "1001" : "1000").Result;
            var right = mobileAuth.VerifyCode(phone, code).Result;

            Assert.False(requested.HasErrors);
            Assert.False(wrong.Success);
            Assert.True(right.Success);
            // A successful check returns the same verification id that the request returned.
            Assert.Equal(requested.Id, right.Id);
        }

        [Fact]
        public void SinchSignatureIsHmacOfTheDocumentedStringToSign()
        {
            var secret = new byte[] { 0x4E, 0x74, 0xF5, 0xa9, 0xed, 0xe0, 0x88, 0x11, 0x84, 0xfb, 0x1A, 0x4B, 0x40, 0x23, 0xee, 0xe4 };
            var security = new Sinch.Core.Security("5F2EF7C8EF44AA91A5C7F15EDB8D1110", Convert.ToBase64String(secret));
            var body = "{\"identity\":{\"type\":\"number\",\"endpoint\":\"+46700000000\"},\"method\":\"sms\"}";
            var bodyMd5 = Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(body)));
            // The expected signature is rebuilt independently. It is the Base64 of HMAC-SHA256
            // over the UTF-8 string to sign, keyed with the raw secret bytes that the Security
            // object was given as Base64.
            string Hmac(byte[] key, string text) => Convert.ToBase64String(new HMACSHA256(key).ComputeHash(Encoding.UTF8.GetBytes(text)));

            // For a request with a body, the string to sign is the method, the Base64 MD5 of the
            // body, application/json, the x-timestamp header and the path, joined by newlines. The
            // result is the key, a colon and the signature.
            var post = security.SignRequest("POST", body, "/verification/v1/verifications", "2014-06-04T13:41:58Z");
            // A GET leaves the MD5 and content-type lines empty, which is why two blank lines
            // follow the method.
            var get = security.SignGetRequest("GET", "/verification/v1/verifications/id/42", "2014-06-04T13:41:58Z");
            var emptySecret = new Sinch.Core.Security("", "").SignRequest("PUT", "{}", "/v", "t");

            Assert.Equal("5F2EF7C8EF44AA91A5C7F15EDB8D1110:" + Hmac(secret, "POST\n" + bodyMd5 + "\napplication/json\nx-timestamp:2014-06-04T13:41:58Z\n/verification/v1/verifications"), post);
            Assert.Equal("5F2EF7C8EF44AA91A5C7F15EDB8D1110:" + Hmac(secret, "GET\n\n\nx-timestamp:2014-06-04T13:41:58Z\n/verification/v1/verifications/id/42"), get);
            Assert.Equal(":" + Hmac(Array.Empty<byte>(), "PUT\n" + Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes("{}"))) + "\napplication/json\nx-timestamp:t\n/v"), emptySecret);
        }
    }
}

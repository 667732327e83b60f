// The stand-in of the Sinch SMS and Verification REST service, hosted with the replacement server under /sinch (where
// 001 AuthConstants.MobileBaseUrl and Sinch.Core.Constants.DEFAULT_PROD_URL point). Every request must carry the
// application signed request of Sinch ("Application key:Base64(HMAC-SHA256(Base64-Decode(secret), StringToSign))",
// StringToSign = verb \n Base64(MD5(body)) \n content type \n x-timestamp:time \n path), else 401. Requesting a
// verification "sends" an SMS with a new 4-digit code (kept in SentSms, nothing leaves the machine) and answers its id;
// verifying answers status "ok" for the code issued to that number and "FAIL" for any other code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace EvroTroServer
{
    public sealed record SentSms(string Number, string Text, DateTime At);

    public static class SinchService
    {
        // The application the app signs for: AppConstants.SinchAppKey / SinchAppSecret (both empty in this build).
        public static string ApplicationKey = string.Empty;
        public static string ApplicationSecret = string.Empty;

        public static readonly List<SentSms> SentSms = new List<SentSms>();
        static readonly Dictionary<string, (string Id, string Code)> pending = new Dictionary<string, (string Id, string Code)>();

        public static void Map(WebApplication app)
        {
            app.MapPost("/sinch/verification/v1/verifications", (RequestDelegate)(http => Signed(http, StartVerification)));
            app.MapPut("/sinch/verification/v1/verifications/number/{number}", (RequestDelegate)(http => Signed(http, ReportCode)));
            app.MapPost("/sinch/v1/sms/{number}", (RequestDelegate)(http => Signed(http, SendSms)));
        }

        /// <summary>The Authorization value Sinch expects for this request.</summary>
        public static string Sign(string verb, string body, string contentType, string timestamp, string path)
        {
            var md5 = Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(body)));
            var toSign = verb + "\n" + md5 + "\n" + contentType + "\n" + "x-timestamp:" + timestamp + "\n" + path;
            using var hmac = new HMACSHA256(Convert.FromBase64String(ApplicationSecret));
            return "Application " + ApplicationKey + ":" + Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign)));
        }

        static async Task Signed(HttpContext http, Func<HttpContext, JsonObject, IResult> handler)
        {
            string body;
            using (var reader = new StreamReader(http.Request.Body, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync();
            }
            var path = (http.Features.Get<IHttpRequestFeature>()?.RawTarget ?? http.Request.Path.Value).Split('?')[0];
            var contentType = http.Request.ContentType?.Split(';')[0].Trim() ?? string.Empty;
            var expected = Sign(http.Request.Method, body, contentType, http.Request.Headers["x-timestamp"].ToString(), path);
            if (http.Request.Headers.Authorization.ToString() != expected)
            {
                await Results.Json(new { errorCode = 40100, message = "Invalid signature" }, statusCode: 401).ExecuteAsync(http);
                return;
            }
            JsonObject json;
            try
            {
                json = JsonNode.Parse(body) as JsonObject ?? new JsonObject();
            }
            catch (System.Text.Json.JsonException)
            {
                json = new JsonObject();
            }
            await handler(http, json).ExecuteAsync(http);
        }

        static IResult StartVerification(HttpContext http, JsonObject body)
        {
            var number = (string)body["identity"]?["endpoint"];
            if (string.IsNullOrEmpty(number))
            {
                return Results.Json(new { errorCode = 40001, message = "Missing identity endpoint" }, statusCode: 400);
            }
            var id = Guid.NewGuid().ToString("N");
            var code = RandomNumberGenerator.GetInt32(1000, 10000).ToString();
            lock (SentSms)
            {
                pending[number] = (id, code);
                SentSms.Add(new SentSms(number, "Your verification code is " + code, DateTime.UtcNow));
            }
            return Results.Json(new { id, sms = new { template = "Your verification code is {{CODE}}", interceptionTimeout = 120 } });
        }

        static IResult ReportCode(HttpContext http, JsonObject body)
        {
            var number = (string)http.Request.RouteValues["number"];
            var code = (string)body["sms"]?["code"];
            lock (SentSms)
            {
                if (!pending.TryGetValue(number, out var issued))
                {
                    return Results.Json(new { errorCode = 40400, message = "Verification not found" }, statusCode: 404);
                }
                if (issued.Code != code)
                {
                    return Results.Json(new { id = issued.Id, method = "sms", status = "FAIL" });
                }
                pending.Remove(number);
                return Results.Json(new { id = issued.Id, method = "sms", status = "ok" });
            }
        }

        static IResult SendSms(HttpContext http, JsonObject body)
        {
            lock (SentSms)
            {
                SentSms.Add(new SentSms((string)http.Request.RouteValues["number"], (string)body["message"], DateTime.UtcNow));
                return Results.Json(new { messageId = SentSms.Count });
            }
        }
    }
}

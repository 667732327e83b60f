// The replacement of the EvroTro REST server (a stand-in): hosting, the JSON envelope, body reading and the media files.
using System;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace EvroTroServer
{
    public static class ServerHost
    {
        public const string DefaultUrl = "http://localhost:5080";

        /// <summary>Builds and starts the server on the given URL (e.g. http://localhost:PORT) and returns once it listens.</summary>
        public static WebApplication Start(string url)
        {
            var app = Build(Array.Empty<string>(), url);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>A null url keeps --urls / ASPNETCORE_URLS when given, else listens on DefaultUrl.</summary>
        public static WebApplication Build(string[] args, string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (url != null)
            {
                builder.WebHost.UseUrls(url);
            }
            else if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }
            var app = builder.Build();
            _ = ServerState.Catalogue;
            ApiRoutes.Map(app);
            SinchService.Map(app);
            app.MapGet("/media/{kind}/{name}", (RequestDelegate)ServeMedia);
            return app;
        }

        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static IResult Ok(object data) => Results.Json(new { status = "success", error = "", data }, Json);

        // No "data" key: the client's EvroTroApiResponse<int>/<bool> then keeps its default instead of failing on null.
        public static IResult Fail(string code) => Results.Json(new { status = "fail", error = code }, Json);

        public static async Task<JsonObject> ReadBody(HttpRequest request)
        {
            try
            {
                var node = await JsonNode.ParseAsync(request.Body, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                return node as JsonObject ?? new JsonObject();
            }
            catch (JsonException)
            {
                return new JsonObject();
            }
        }

        public static string MediaBase(HttpRequest request, string kind) =>
            $"{request.Scheme}://{request.Host}{request.PathBase}/media/{kind}/";

        static async Task ServeMedia(HttpContext http)
        {
            var kind = (string)http.Request.RouteValues["kind"];
            var name = (string)http.Request.RouteValues["name"];
            var result = MediaResult(kind?.ToLowerInvariant(), name);
            await result.ExecuteAsync(http);
        }

        static IResult MediaResult(string kind, string name)
        {
            if (kind is not ("audio" or "images" or "share") || string.IsNullOrEmpty(name) || Path.GetFileName(name) != name)
            {
                return Results.NotFound();
            }
            var folder = Path.Combine(Catalogue.SeedFolder, "media", kind);
            if (kind == "share")
            {
                var id = Path.GetFileNameWithoutExtension(name);
                SharedFiles shared;
                lock (ServerState.Gate)
                {
                    ServerState.Shares.TryGetValue(id, out shared);
                }
                if (shared?.Image != null)
                {
                    var isPng = shared.Image.Take(4).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                    return Results.Bytes(shared.Image, isPng ? "image/png" : "image/jpeg");
                }
                var own = Path.Combine(folder, name);
                return Results.File(File.Exists(own) ? own : Path.Combine(folder, "share.png"), "image/png");
            }
            var path = Path.Combine(folder, name);
            if (!File.Exists(path))
            {
                return Results.NotFound();
            }
            return Results.File(path, name.EndsWith(".ogg", StringComparison.OrdinalIgnoreCase) ? "audio/ogg" : "image/png");
        }
    }
}

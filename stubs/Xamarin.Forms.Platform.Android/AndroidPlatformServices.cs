// Stand-in for the Android implementation of Xamarin.Forms' platform services (Xamarin.Forms.Platform.Android):
// a headless IPlatformServices ("main thread" work runs at once on the calling thread; timers on thread-pool
// timers; Device.OpenUri is kept in OpenedUris), the isolated store over a folder, Device.Info for a 1080×1920
// phone at density 3, the system resources (Device.Styles) Forms asks for, and the store of
// Application.Properties (PropertyStore.forms in the isolated store).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class AndroidPlatformServices : IPlatformServices
    {
        static readonly List<Uri> openedUris = new List<Uri>();
        static readonly HashSet<Timer> timers = new HashSet<Timer>();
        static readonly HttpClient http = new HttpClient();

        // Not in Xamarin.Forms: the URIs given to Device.OpenUri, in order.
        public static IReadOnlyList<Uri> OpenedUris { get { lock (openedUris) { return openedUris.ToArray(); } } }

        // Not in Xamarin.Forms: whether Application.Quit was asked for.
        public static bool QuitRequested { get; private set; }

        // Not in Xamarin.Forms: the folder behind Application.Properties and the isolated store.
        public static string IsolatedStorageFolder => Path.Combine(global::Android.App.Application.DataFolder, "isolated-storage");

        public static void ClearOpenedUris()
        {
            lock (openedUris)
            {
                openedUris.Clear();
            }
        }

        public bool IsInvokeRequired => false;
        /// <summary>
        /// Always Light in this stub; on Android the theme follows the device's night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderIsolatedStorage(IsolatedStorageFolder);

        public void OpenUriAction(Uri uri)
        {
            lock (openedUris)
            {
                // The URI is only recorded here; the Android services start an activity to view
                // it.
                openedUris.Add(uri);
            }
        }

        // Runs the callback after each interval on a thread-pool timer, again while it returns true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                bool again;
                try
                {
                    again = callback();
                }
                catch
                {
                    again = false;
                    Stop(timer);
                    throw;
                }
                if (again)
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    Stop(timer);
                }
            });
            lock (timers)
            {
                timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            QuitRequested = true;
#pragma warning disable CS0618
            (Forms.Context as global::Android.App.Activity)?.Finish();
#pragma warning restore CS0618
        }

        // No native views: text-bearing views measure from their text and font size, others 40×40.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            var fontSize = 14.0;
            switch (view)
            {
                case Label label:
                    text = label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? Enumerable.Empty<string>());
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    break;
            }
            // An estimate from the character count, where Android measures the real native view.
            // For example, "Hi" at font size 14 gives 2 × 14 × 0.55 = 15.4 wide by 14 × 1.4 = 19.6
            // high, before the constraints cap it.
            var size = text == null ? new Size(40, 40) : new Size(Math.Max(1, text.Length) * fontSize * 0.55, fontSize * 1.4);
            size = new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint));
            return new SizeRequest(size, size);
        }

        static void Stop(Timer timer)
        {
            lock (timers)
            {
                timers.Remove(timer);
            }
            timer.Dispose();
        }
    }

    // Signals animations every 16 ms from a thread-pool timer while Forms has them running. Animations start
    // and stop on any thread here (main-thread calls run where they are made), so adding, removing and
    // signalling take turns: Forms' list of running animations is not thread-safe.
    sealed class HeadlessTicker : Ticker
    {
        readonly object gate = new object();
        Timer timer;

        public override int Insert(Func<long, bool> timeout)
        {
            lock (gate)
            {
                return base.Insert(timeout);
            }
        }

        public override void Remove(int handle)
        {
            lock (gate)
            {
                base.Remove(handle);
            }
        }

        public override void Remove(int handle, IDispatcher dispatcher)
        {
            lock (gate)
            {
                base.Remove(handle, dispatcher);
            }
        }

        protected override void EnableTimer() => timer = new Timer(_ =>
        {
            lock (gate)
            {
                SendSignals(-1);
            }
        }, null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class FolderIsolatedStorage : IIsolatedStorageFile
    {
        readonly string root;

        public FolderIsolatedStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));

        string Full(string path) => Path.Combine(root, path);
    }

    // A 1080×1920 pixel phone screen at density 3 (360×640 units).
    public sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    // The Device.Styles entries (TitleStyle, SubtitleStyle, BodyStyle, ListItemTextStyle, ListItemDetailTextStyle,
    // CaptionStyle) as Label styles with the named sizes above.
    public sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var services = new AndroidPlatformServices();
            var dictionary = new ResourceDictionary();
            // Each style sets only the font size. The Android provider builds these styles from
            // the theme's text appearances, which also carry the text colour.
            dictionary[Device.Styles.TitleStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Title, typeof(Label), false));
            dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Subtitle, typeof(Label), false));
            dictionary[Device.Styles.BodyStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Body, typeof(Label), false));
            dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Medium, typeof(Label), false));
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Small, typeof(Label), false));
            dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(services.GetNamedSize(NamedSize.Caption, typeof(Label), false));
            return dictionary;
        }

        static Style LabelStyle(double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }
    }

    // Application.Properties as a DataContract document in the isolated store.
    public sealed class Deserializer : IDeserializer
    {
        const string FileName = "PropertyStore.forms";

        public async Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var store = new AndroidPlatformServices().GetUserStoreForApplication();
            if (!await store.GetFileExistsAsync(FileName).ConfigureAwait(false))
            {
                return null;
            }
            using (var stream = await store.OpenFileAsync(FileName, FileMode.Open, FileAccess.Read).ConfigureAwait(false))
            {
                if (stream.Length == 0)
                {
                    return null;
                }
                try
                {
                    // Reads plain text XML, while the Android deserializer reads and writes this
                    // file as binary XML through XmlDictionaryReader and XmlDictionaryWriter, so
                    // the two formats differ.
                    return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                }
                catch (SerializationException)
                {
                    return null;
                }
            }
        }

        public async Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var store = new AndroidPlatformServices().GetUserStoreForApplication();
            using (var stream = await store.OpenFileAsync(FileName, FileMode.Create, FileAccess.Write).ConfigureAwait(false))
            {
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            }
        }
    }
}

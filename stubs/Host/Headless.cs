// Stands in for Xamarin.Forms.Platform.Android (the head's Forms.Init): the platform services Xamarin.Forms needs,
// run on a main-thread loop instead of Android's UI thread (looper, timers, animation ticker, sizes, theme).
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FenraRen.Host
{
    /// <summary>The main thread's message loop: work posted from any thread runs here, on the thread that pumps.</summary>
    public class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new();
        public int MainThreadId = Environment.CurrentManagedThreadId;
        /// <summary>Runs after each piece of work (the renderer's pass).</summary>
        public Action AfterEach;
        /// <summary>How many HTTP requests are out (HttpClient, WebClient), seen through the runtime's diagnostics.</summary>
        public static int HttpOut;
        /// <summary>When the last HTTP request ended (its reply may still be read and posted back for a moment).</summary>
        public static long HttpEnded;
        /// <summary>Timers of up to 2.5 s started and not yet fired once (the app's "in a second" work).</summary>
        public int NewTimers;
        /// <summary>Set while an animation runs.</summary>
        public volatile bool Ticking;

        /// <summary>Set when the app is gone: work posted later is dropped.</summary>
        public bool Stopped;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == MainThreadId) d(state);
            else Device.InvokeOnMainThreadAsync(() => d(state)).Wait();
        }
        public override SynchronizationContext CreateCopy() => this;
        public void Enqueue(Action a)
        {
            if (!Stopped) queue.Add(a);
        }

        /// <summary>Runs queued work on this thread until nothing has come for idleMs and no HTTP call is out, or until maxMs.</summary>
        public void Drain(int idleMs, int maxMs)
        {
            MainThreadId = Environment.CurrentManagedThreadId;
            var old = Current;
            SetSynchronizationContext(this);
            try
            {
                var total = Stopwatch.StartNew();
                var idle = Stopwatch.StartNew();
                while (total.ElapsedMilliseconds < maxMs)
                {
                    if (queue.TryTake(out var a, 20))
                    {
                        a();
                        AfterEach?.Invoke();
                        idle.Restart();
                    }
                    else if (Volatile.Read(ref HttpOut) > 0 || Volatile.Read(ref NewTimers) > 0 || Ticking) idle.Restart();
                    else if (idle.ElapsedMilliseconds >= idleMs && Environment.TickCount64 - Volatile.Read(ref HttpEnded) >= 150) return;
                }
            }
            finally { SetSynchronizationContext(old); }
        }

        /// <summary>Drops queued work (between two runs of the app).</summary>
        public void Clear() { while (queue.TryTake(out _)) { } }

        static HttpWatch watch;
        /// <summary>Counts the HTTP requests the runtime starts and ends.</summary>
        public static void WatchHttp() => watch ??= new HttpWatch();

        class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public HttpWatch() => DiagnosticListener.AllListeners.Subscribe(this);
            public void OnNext(DiagnosticListener l)
            {
                if (l.Name == "HttpHandlerDiagnosticListener")
                    l.Subscribe(this, (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref HttpOut);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Volatile.Write(ref HttpEnded, Environment.TickCount64);
                    Interlocked.Decrement(ref HttpOut);
                }
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly UiLoop loop;
        readonly string platform, storeFolder;
        public PlatformServices(UiLoop loop, string platform, string storeFolder) { this.loop = loop; this.platform = platform; this.storeFolder = storeFolder; }

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != loop.MainThreadId;
        /// <summary>
        /// Always Light here, unlike Android, where Forms follows the system's night mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => platform;
        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);
        public Ticker CreateTicker() => new LoopTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Adds the address to the list of what was opened, where Android starts a browser activity
        /// for it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Xamarin.Essentials.StandIn.Opened.Add("browser " + uri);
        public void QuitApplication() => AppDriver.Current?.Close("the app quit");
        /// <summary>
        /// Returns a fixed size of at most 100 by 20, clipped to the constraints, where Android
        /// measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(100, widthConstraint), Math.Min(20, heightConstraint)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
            NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14
        };

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var bytes = await client.GetByteArrayAsync(uri, cancellationToken);
            return new MemoryStream(bytes);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Store(storeFolder);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // Beyond what Android's main-thread timer does, a timer of 2.5 s or less is counted in
            // NewTimers until its first run ends, so Drain keeps waiting for it.
            var fresh = interval <= TimeSpan.FromSeconds(2.5);
            if (fresh) Interlocked.Increment(ref loop.NewTimers);
            timer = new Timer(_ => loop.Enqueue(() =>
            {
                bool again;
                try { again = callback(); }
                finally
                {
                    if (fresh) Interlocked.Decrement(ref loop.NewTimers);
                    fresh = false;
                }
                if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        class Store : IIsolatedStorageFile
        {
            readonly string root;
            public Store(string root) { this.root = root; Directory.CreateDirectory(root); }
            string P(string path) => Path.Combine(root, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(P(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
        }
    }

    /// <summary>Animation frames every 16 ms, run on the loop.</summary>
    class LoopTicker : Ticker
    {
        readonly UiLoop loop;
        Timer timer;
        public LoopTicker(UiLoop loop) => this.loop = loop;
        protected override void EnableTimer()
        {
            loop.Ticking = true;
            timer ??= new Timer(_ =>
            {
                if (loop.Stopped) DisableTimer();
                else loop.Enqueue(() => SendSignals());
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            loop.Ticking = false;
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>A phone screen of 1080x1920 pixels at density 3.</summary>
    class PhoneInfo : DeviceInfo
    {
        /// <summary>
        /// These are fixed values, where Android reads them from the device's display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>The platform's default text styles (Device.Styles).</summary>
    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var d = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                d[key] = new Style(typeof(Label));
            return d;
        }
    }
}

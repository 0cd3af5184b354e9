// Stand-in for the phone's Xamarin.Forms platform, what Forms.Init does on Android: the platform
// services, a fixed screen, the main thread (the thread that calls Init) with its timers and the
// animation ticker, and the ad loader that the Android head registers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideokeSB.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VideokeSB.Phone
{
    public static class PhonePlatform
    {
        public const double ScreenWidth = 360, ScreenHeight = 640;

        private static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();
        private static readonly AutoResetEvent Signal = new AutoResetEvent(false);
        private static readonly List<(TimeSpan Due, TimeSpan Interval, Func<bool> Callback)> Timers = new List<(TimeSpan, TimeSpan, Func<bool>)>();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly PhoneTicker Ticker = new PhoneTicker();
        private static int _mainThreadId;
        private static long _timerBaseline;
        private static bool _started;

        /// <summary>
        /// Sets Forms going on the calling thread, which becomes the main thread.
        /// </summary>
        public static void Init()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            if (!_started)
            {
                _started = true;
                Device.PlatformServices = new PlatformServices();
                Device.Info = new ScreenInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            }

            DependencyService.Register<IGoogleInterstitialLoader, InterstitialLoader>();
            _timerBaseline = System.Threading.Timer.ActiveCount;
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            Queue.Enqueue(action);
            Signal.Set();
        }

        /// <summary>
        /// Runs the main thread until nothing is left to do: no queued work, no timer or animation
        /// running, no background work pending, and nothing new for a short while.
        /// </summary>
        public static void Settle()
        {
            var deadline = Clock.Elapsed + TimeSpan.FromSeconds(10);
            var quietSince = Clock.Elapsed;
            while (Clock.Elapsed < deadline)
            {
                if (RunOnce() || Ticker.Enabled || Timers.Count > 0 || ThreadPool.PendingWorkItemCount > 0
                    || System.Threading.Timer.ActiveCount > _timerBaseline)
                {
                    quietSince = Clock.Elapsed;
                }
                else if (Clock.Elapsed - quietSince > TimeSpan.FromMilliseconds(100))
                {
                    return;
                }

                Signal.WaitOne(5);
            }
        }

        /// <summary>
        /// Runs the main thread for the given time, as the screen does while a finger moves.
        /// </summary>
        public static void Run(TimeSpan time)
        {
            var end = Clock.Elapsed + time;
            while (Clock.Elapsed < end)
            {
                RunOnce();
                Signal.WaitOne(5);
            }
        }

        private static bool RunOnce()
        {
            bool worked = false;
            while (Queue.TryDequeue(out var action))
            {
                action();
                worked = true;
            }

            foreach (var timer in Timers.Where(x => x.Due <= Clock.Elapsed).ToList())
            {
                Timers.Remove(timer);
                if (timer.Callback())
                {
                    Timers.Add((Clock.Elapsed + timer.Interval, timer.Interval, timer.Callback));
                }

                worked = true;
            }

            if (Ticker.Enabled)
            {
                Ticker.Signal();
            }

            return worked;
        }

        private class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => BeginInvokeOnMainThread(() => d(state));
        }

        private class PhoneTicker : Ticker
        {
            public bool Enabled { get; private set; }

            public void Signal() => SendSignals();

            protected override void EnableTimer() => Enabled = true;

            protected override void DisableTimer() => Enabled = false;
        }

        /// <summary>
        /// A fixed 360 by 640 screen at scaling factor 1, where Android reports the device's own
        /// size and density.
        /// </summary>
        private class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(ScreenWidth, ScreenHeight);

            public override Size ScaledScreenSize => PixelScreenSize;

            public override double ScalingFactor => 1;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Stand-in for the Google interstitial loader: no ad service is reached, so no ad is ever
        /// loaded.
        /// </summary>
        private class InterstitialLoader : IGoogleInterstitialLoader
        {
            public void RequestNewInterstitial(string AdUnitId)
            {
            }

            public bool IsLoaded() => false;

            public void Show()
            {
            }
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != _mainThreadId;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always dark, where Android reports the system's current night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Dark;

            public void BeginInvokeOnMainThread(Action action) => PhonePlatform.BeginInvokeOnMainThread(action);

            public Ticker CreateTicker() => Ticker;

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(x => x.ToString("x2")));
                }
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// Throws, where Android fetches the stream over the network.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The phone stand-in has no network.");

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Only prints the address, where Android opens it with an activity.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine($"(the phone opens {uri.OriginalString})");

            /// <summary>
            /// A timer here is added through the main queue and fires only while Settle or Run
            /// pumps it, once its due time has passed; Android posts it to the main looper, which
            /// fires it by itself.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) => PhonePlatform.BeginInvokeOnMainThread(() => Timers.Add((Clock.Elapsed + interval, interval, callback)));

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => Screen.Measure(view, widthConstraint);
        }
    }
}

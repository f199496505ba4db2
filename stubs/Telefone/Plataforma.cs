// Stand-in for the phone's platform (Xamarin.Forms on Android), which can't run here: Xamarin.Forms
// runs with no native renderer, its UI thread is one thread of this program, and Aparelho shows its
// pages as text.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    /// <summary>
    /// The UI thread: one queue runs the typed commands, the work posted to the main thread and the
    /// continuations of the awaits. After each piece of work it calls aposCada.
    /// </summary>
    class FilaUI : SynchronizationContext
    {
        readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        readonly Thread thread;

        public FilaUI(Action aposCada, Action<Exception> erro)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var acao in fila.GetConsumingEnumerable())
                {
                    try { acao(); } catch (Exception e) { erro(e); }
                    aposCada();
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public bool NaThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => fila.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Executar(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs acao on the UI thread and waits for it; its exception is thrown here.
        /// </summary>
        public void Executar(Action acao)
        {
            if (NaThread)
            {
                acao();
                return;
            }
            var feito = new ManualResetEventSlim();
            ExceptionDispatchInfo erro = null;
            fila.Add(() =>
            {
                try { acao(); } catch (Exception e) { erro = ExceptionDispatchInfo.Capture(e); }
                feito.Set();
            });
            feito.Wait();
            erro?.Throw();
        }
    }

    class Plataforma : IPlatformServices, ISystemResourcesProvider, IIsolatedStorageFile
    {
        static readonly HttpClient http = new HttpClient();
        readonly FilaUI ui;
        readonly string pasta;
        readonly Action<string> escrever;

        /// <param name="pasta">The folder of the app's own files, such as the cached images.</param>
        public Plataforma(FilaUI ui, string pasta, Action<string> escrever)
        {
            this.ui = ui;
            this.pasta = pasta;
            this.escrever = escrever;
        }

        public bool IsInvokeRequired => !ui.NaThread;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);

        public Ticker CreateTicker() => throw new NotSupportedException("No animations without a renderer.");

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 18, NamedSize.Large => 22, _ => 16 };

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => this;

        public void OpenUriAction(Uri uri) => escrever("[link] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// There are no native views, so they take no room.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        string Caminho(string path) => Path.Combine(pasta, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Caminho(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Caminho(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Caminho(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Caminho(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Caminho(path), mode, access, share));
    }
}

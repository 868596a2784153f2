using System;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace LabelDesigner
{
    /// <summary>
    /// Start of the designer and the helpers both parts of the program share.
    /// </summary>
    internal static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private static readonly HttpClient lenientClient = new HttpClient(new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true
        })
        { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Letters, digits and underscores, the characters a variable name may hold.
        /// </summary>
        internal static readonly Regex VariableNamePattern = new Regex(@"^[\p{L}\p{Nd}_]+$");

        /// <summary>
        /// How long a request may take before it is cancelled as timed out.
        /// </summary>
        internal static TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(60);

        [STAThread]
        static void Main(string[] args)
        {
            BasicConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // As on Windows, an error in a window's handler is shown and the designer goes on.
            Application.ThreadException += (sender, e) =>
            {
                log.Error("Unhandled error in the designer window", e.Exception);
                MessageBox.Show(e.Exception.Message, "Label Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            try
            {
                PluginLoader.LoadPlugins();
            }
            catch (Exception ex)
            {
                log.Error("A plug-in failed to load; the designer starts without it.", ex);
            }
            Application.Run(new DesignerForm(args));
        }

        /// <summary>
        /// Runs the action on the control's thread, at once when already there.
        /// </summary>
        internal static void InvokeIfRequired(Control control, MethodInvoker action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }

        internal static Task<HttpResponseMessage> HttpRequest(HttpRequestMessage request, bool ignoreCertificateErrors)
        {
            return HttpRequest(request, CancellationToken.None, ignoreCertificateErrors);
        }

        /// <summary>
        /// Sends a request. Past RequestTimeout it is cancelled with a token other than the
        /// caller's, so callers can tell a timeout from their own cancellation.
        /// </summary>
        internal static async Task<HttpResponseMessage> HttpRequest(HttpRequestMessage request, CancellationToken cancellationToken, bool ignoreCertificateErrors)
        {
            using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(RequestTimeout);
                try
                {
                    return await (ignoreCertificateErrors ? lenientClient : client).SendAsync(request, timeout.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new TaskCanceledException(Task.FromCanceled(timeout.Token));
                }
                catch (OperationCanceledException)
                {
                    throw new TaskCanceledException(Task.FromCanceled(cancellationToken));
                }
            }
        }

        /// <summary>
        /// Runs the work off the UI thread, then hands its task, finished or faulted, to the
        /// completion. The owner shows the wait cursor meanwhile when asked.
        /// </summary>
        internal static void ExecuteLongRunningTask<T>(Control owner, Func<CancellationToken, Task<T>> work, Action<Task<T>> completed, bool useWaitCursor)
        {
            if (useWaitCursor)
            {
                owner.UseWaitCursor = true;
            }
            Task.Run(() => work(CancellationToken.None)).ContinueWith(task =>
            {
                if (useWaitCursor && owner.IsHandleCreated)
                {
                    InvokeIfRequired(owner, () => owner.UseWaitCursor = false);
                }
                completed(task);
            });
        }

        /// <summary>
        /// The innermost exception, the one that started the chain.
        /// </summary>
        internal static Exception GetRootException(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception;
        }
    }
}

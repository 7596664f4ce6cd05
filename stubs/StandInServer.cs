// A stand-in, not the real servers: it answers on one HttpListener prefix what PlusOneReporter
// asks of the update server (licence check, upgrade check, tagline) and of the +1 count service,
// which can't be had here. The licence check always refuses.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace PlusOneReporter.StandIn
{
    /// <summary>
    /// Serves the stand-in answers until it is disposed; the data files lie beside the assembly.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        #region Fields

        public const string DefaultPrefix = "http://127.0.0.1:8931/";

        /// <summary>
        /// The one line of reason the licence check gives, whatever the key.
        /// </summary>
        public const string RefusalReason = "This stand-in registers no product key.";

        public static readonly string DataFolder = AppDomain.CurrentDomain.BaseDirectory;

        private readonly HttpListener _listener = new HttpListener();

        #endregion Fields

        #region Constructors

        public StandInServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();

            new Thread(Serve) { IsBackground = true }.Start();
        }

        #endregion Constructors

        #region Methods

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : DefaultPrefix;

            using (new StandInServer(prefix))
            {
                Console.WriteLine("Stand-in listening on " + prefix + "; press Enter to stop.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// Answers one request at a time until the listener is closed.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _listener.GetContext();
                    string answer = Answer(context.Request.RawUrl);

                    if (answer == null)
                        context.Response.StatusCode = 404;
                    else
                    {
                        byte[] body = Encoding.UTF8.GetBytes(answer);
                        context.Response.ContentType = "text/plain; charset=utf-8";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }

                    context.Response.Close();
                }
            }

            catch (Exception)
            {
                // The listener was closed, or an answer failed: either ends the serving.
            }
        }

        /// <summary>
        /// The answer for a request path, or null for one it does not know.
        /// </summary>
        private static string Answer(string rawUrl)
        {
            // PlusOneCheck.txt is asked for with the product key appended.
            if (rawUrl.StartsWith("/PlusOneCheck.txt"))
                return "START[REFUSE]\r\n" + RefusalReason + "\r\nEND[REFUSE]\r\n";

            if (rawUrl == "/ppc09-upgradeurl.txt" || rawUrl == "/PlusOneSyncTagline.txt")
                return File.ReadAllText(Path.Combine(DataFolder, rawUrl.Substring(1)));

            // The program escapes the address, so everything after "url=" is the escaped address.
            if (rawUrl.StartsWith("/count.php?") && rawUrl.IndexOf("url=") != -1)
                return "g:'" + Count(Uri.UnescapeDataString(rawUrl.Substring(rawUrl.IndexOf("url=") + 4))) + "'";

            return null;
        }

        /// <summary>
        /// Looks the address up in counts.txt, whose lines are "address count"; 0 when unlisted.
        /// </summary>
        private static string Count(string address)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(DataFolder, "counts.txt")))
            {
                int space = line.LastIndexOf(' ');

                if (space > 0 && line.Substring(0, space) == address)
                    return line.Substring(space + 1);
            }

            return "0";
        }

        #endregion Methods
    }
}

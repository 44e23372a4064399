// Stand-in for the studio's own servers (the rating, suggestions, tracking, catalogue and counter addresses that the app's settings
// point at this machine): a small HTTP server (System.Net.HttpListener) that the host or a test starts on a port and gives, for
// each path, the answer computed from the request; it keeps every request it receives. An unknown path answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace LocalServer
{
    /// <summary>A request as the server received it.</summary>
    public class Richiesta
    {
        public string Metodo;
        public string Percorso;
        public string Query;
        public string Corpo;
    }

    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Richiesta, string>> percorsi = new Dictionary<string, Func<Richiesta, string>>();

        /// <summary>Every request received, in order.</summary>
        public readonly List<Richiesta> Ricevute = new List<Richiesta>();

        public Server(int porta)
        {
            listener.Prefixes.Add("http://localhost:" + porta + "/");
        }

        /// <summary>The answer of a path (as "/rating"): a function of the request.</summary>
        public Server Route(string percorso, Func<Richiesta, string> risposta)
        {
            lock (percorsi) percorsi[percorso] = risposta;
            return this;
        }

        public Server Avvia()
        {
            listener.Start();
            Task.Run(Ascolta);
            return this;
        }

        private async Task Ascolta()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contesto;
                try { contesto = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                Rispondi(contesto);
            }
        }

        private void Rispondi(HttpListenerContext contesto)
        {
            Richiesta richiesta = new Richiesta
            {
                Metodo = contesto.Request.HttpMethod,
                Percorso = contesto.Request.Url.AbsolutePath,
                Query = contesto.Request.Url.Query.TrimStart('?'),
                Corpo = new StreamReader(contesto.Request.InputStream, Encoding.UTF8).ReadToEnd()
            };
            Func<Richiesta, string> risposta;
            lock (percorsi) percorsi.TryGetValue(richiesta.Percorso, out risposta);
            lock (Ricevute) Ricevute.Add(richiesta);
            byte[] corpo = Encoding.UTF8.GetBytes(risposta != null ? risposta(richiesta) ?? "" : "not found");
            contesto.Response.StatusCode = risposta != null ? 200 : 404;
            contesto.Response.OutputStream.Write(corpo, 0, corpo.Length);
            contesto.Response.Close();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}

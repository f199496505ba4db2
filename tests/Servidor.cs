/*
 * Serves canned HTTP replies to the app under test. The constructor finds a free loopback port,
 * loads each file as a 200 reply keyed by its file name, and starts the listener. Atender then
 * runs on a background task and answers every request from Respostas until Dispose closes the
 * listener. Since replies are looked up per request, a test can edit Respostas, or call Versao, at
 * any time before the app asks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace App2.Tests
{
    /// <summary>
    /// Serves the files of stubs/servidor on a free port of 127.0.0.1, with its own address in place
    /// of the one the files name; a test may change a reply before the app asks for it.
    /// </summary>
    class Servidor : IDisposable
    {
        readonly HttpListener ouvinte = new HttpListener();
        public readonly string Endereco;
        public readonly Dictionary<string, (int Status, string Corpo)> Respostas = new Dictionary<string, (int, string)>();

        public Servidor()
        {
            // Binding port 0 makes the system choose a free port. The port is read and the socket
            // released, so HttpListener can take it next.
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            Endereco = $"http://127.0.0.1:{((IPEndPoint)livre.LocalEndpoint).Port}/";
            livre.Stop();
            // Replacing the fixed address in each file with Endereco makes links inside one reply
            // point back at this server.
            foreach (var arquivo in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "servidor")))
                Respostas[Path.GetFileName(arquivo)] = (200, File.ReadAllText(arquivo).Replace("http://127.0.0.1:8000/", Endereco));
            ouvinte.Prefixes.Add(Endereco);
            ouvinte.Start();
            Task.Run(Atender);
        }

        /// <summary>
        /// Throws KeyNotFoundException when no versao.json file was loaded. Otherwise the caller
        /// edits the parsed JSON and it is stored again as a 200 reply.
        /// </summary>
        public void Versao(Action<JObject> mudar)
        {
            var versao = JObject.Parse(Respostas["versao.json"].Corpo);
            mudar(versao);
            Respostas["versao.json"] = (200, versao.ToString());
        }

        async Task Atender()
        {
            while (ouvinte.IsListening)
            {
                HttpListenerContext pedido;
                // Once Dispose closes the listener, GetContextAsync throws, and returning ends the
                // loop and the task.
                try { pedido = await ouvinte.GetContextAsync(); } catch (Exception) { return; }
                // The key is the path without its leading slash, so "/versao.json" finds
                // "versao.json"; a path with no entry gets 404 and an empty body.
                var (status, corpo) = Respostas.TryGetValue(pedido.Request.Url.AbsolutePath.TrimStart('/'), out var resposta) ? resposta : (404, "");
                pedido.Response.StatusCode = status;
                pedido.Response.OutputStream.Write(Encoding.UTF8.GetBytes(corpo));
                pedido.Response.Close();
            }
        }

        public void Dispose() => ouvinte.Close();
    }
}

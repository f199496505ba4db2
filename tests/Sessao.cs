using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using App2.Models;
using App2.Services;
using Telefone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App2.Tests
{
    /// <summary>
    /// The stand-in phone on a new data folder, with what it prints kept for the test.
    /// </summary>
    class Sessao
    {
        public readonly Aparelho Aparelho;
        readonly StringWriter escrito = new StringWriter();

        /// <param name="servidor">Where the list server is; by default a port where none listens.</param>
        public Sessao(string servidor = "http://127.0.0.1:9/")
        {
            var dados = Path.Combine(Path.GetTempPath(), "app2-testes", Guid.NewGuid().ToString());
            Aparelho = new Aparelho(dados, servidor, escrito);
        }

        /// <summary>
        /// Encodes url as the downloaded list does, for Aplicativo.Descriptografa.
        /// </summary>
        public static string Codificar(string url)
        {
            string Base64(string texto) => Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));
            string Inverter(string texto) => new string(texto.Reverse().ToArray());
            return Inverter(Base64(Inverter(Base64(Base64(Inverter("ush63nshgrdf" + Base64(url)))))));
        }

        public static Category Categoria(string id, string nome, string tab) => new Category { Id = id, Name = nome, Tab = tab };

        public static SubCategory Subcategoria(string id, string categoria, string nome) => new SubCategory { Id = id, Category = categoria, Name = nome };

        public static Video Video(string id, string nome, string tvgId = "") => new Video
        {
            Id = id,
            Name = nome,
            TvgId = tvgId,
            Image = $"http://channels.example/{id}.jpg",
            url = Codificar($"http://stream.example/{id}.m3u8")
        };

        public static Favorito Favorito(Video video) => new Favorito { Id = video.Id, Name = video.Name, Image = video.Image, url = video.url };

        public void Guardar<T>(params T[] itens) where T : class, new() =>
            Aparelho.Executar(() => Array.ForEach(itens, item => Assert.True(new Repository<T>().AddItemAsync(item).Result)));

        public int Contar<T>() where T : class, new()
        {
            var total = 0;
            Aparelho.Executar(() => total = new Repository<T>().Count().Result);
            return total;
        }

        /// <summary>
        /// The handles of this process that hold the phone's database open (Linux's /proc).
        /// </summary>
        public int Conexoes() => new DirectoryInfo("/proc/self/fd").GetFileSystemInfos()
            .Count(fd => fd.LinkTarget == Path.Combine(Aparelho.DiretorioBD, "database_tvplay_new.db3"));

        public void Ligar() => Aparelho.Ligar();

        /// <summary>
        /// A typed command; what was printed before it is dropped.
        /// </summary>
        public void Fazer(string comando)
        {
            Aparelho.Executar(() => escrito.GetStringBuilder().Clear());
            Aparelho.Comando(comando);
        }

        public void Esperar(Func<bool> condicao, Func<string> erro)
        {
            for (var fim = DateTime.Now.AddSeconds(15); !condicao(); Thread.Sleep(20))
                if (DateTime.Now > fim)
                    Assert.Fail(erro());
        }

        /// <summary>
        /// Waits until the phone has printed texto since the last command, and returns all it printed.
        /// </summary>
        public string Esperar(string texto)
        {
            var saida = "";
            Esperar(() =>
            {
                Aparelho.Executar(() => saida = escrito.ToString());
                return saida.Contains(texto);
            }, () => $"Esperado: {texto}\nEscrito:\n{saida}");
            return saida;
        }
    }
}

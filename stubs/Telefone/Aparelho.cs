// Stand-in for the phone that runs App2 (its Android project, which is not in the repo): it starts
// App2 on Plataforma, gives App2.Interfaces for this machine, prints the shown screen as text and
// takes a user's acts as typed commands. The player, the share sheet and the ads are only printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using App2.Helpers;
using App2.Interfaces;
using SQLite.Net.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    public class Aparelho : IData, ILoad, IPlayVideo, IShare, IAdmobInterstitial, ISQLitePlatform
    {
        public const string Comandos = "Comandos: aba NOME, tocar N, segurar N, menu NOME, botao TEXTO, escrever TEXTO, puxar, voltar, sair; linha vazia: a tela.";

        readonly FilaUI ui;
        readonly TextWriter saida;
        List<Page> mostradas = new List<Page>();
        string telaEscrita;

        /// <param name="dados">The folder of the database and the cached images.</param>
        /// <param name="servidor">The base URL of the list server, ending in a slash.</param>
        public Aparelho(string dados, string servidor, TextWriter saida)
        {
            DiretorioBD = Path.GetFullPath(dados);
            Directory.CreateDirectory(DiretorioBD);
            this.saida = saida;
            ui = new FilaUI(AtualizarTela, e => Escrever("[erro] " + e));
            ui.Executar(() =>
            {
                var plataforma = new Plataforma(ui, DiretorioBD, Escrever);
                // On the phone, Xamarin.Forms' Forms.Init sets Device.PlatformServices. Here it is
                // set directly to Plataforma.
                Device.PlatformServices = plataforma;
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(plataforma);
                DependencyService.RegisterSingleton<IData>(this);
                DependencyService.RegisterSingleton<ILoad>(this);
                DependencyService.RegisterSingleton<IPlayVideo>(this);
                DependencyService.RegisterSingleton<IShare>(this);
                DependencyService.RegisterSingleton<IAdmobInterstitial>(this);
                // One phone answers the alerts: the last one made.
                MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Aparelho), Page.AlertSignalName);
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Aparelho), Page.AlertSignalName, (pagina, alerta) =>
                {
                    Escrever($"[alerta] {alerta.Title}: {alerta.Message} ({alerta.Cancel})");
                    // On a phone the alert stays up until the user taps a button, and that tap
                    // sets the result. Here it is printed and answered at once with false, the
                    // Cancel answer, so nothing waits on it.
                    alerta.SetResult(false);
                });
                Aplicativo.URLLista = servidor + "lista.json";
                Aplicativo.URLVersao = servidor + "versao.json";
            });
        }

        /// <summary>
        /// Starts the app, as a tap on its icon does.
        /// </summary>
        public void Ligar() => ui.Executar(() => new App2.App());

        public static void Main()
        {
            Console.WriteLine(Comandos);
            var aparelho = new Aparelho(Environment.GetEnvironmentVariable("APP2_DADOS") ?? "dados",
                Environment.GetEnvironmentVariable("APP2_SERVIDOR") ?? "http://127.0.0.1:8000/", Console.Out);
            aparelho.Ligar();
            for (string linha; (linha = Console.ReadLine()) != null && linha.Trim() != "sair";)
                aparelho.Comando(linha);
        }

        /// <summary>
        /// Runs acao on the UI thread and waits for it.
        /// </summary>
        public void Executar(Action acao) => ui.Executar(acao);

        /// <summary>
        /// A user's act, as typed; it waits until the act itself is done, not what it started.
        /// </summary>
        public void Comando(string linha) => ui.Executar(() => Fazer(linha.Trim()));

        void Escrever(string texto) => saida.WriteLine(texto);

        /// <summary>
        /// The pages shown, from the main page to the one in front.
        /// </summary>
        static List<Page> Cadeia()
        {
            var cadeia = new List<Page>();
            for (var pagina = Application.Current?.MainPage; pagina != null; pagina = (pagina as IPageContainer<Page>)?.CurrentPage)
                cadeia.Add(pagina);
            return cadeia;
        }

        /// <summary>
        /// Sends the disappearing and appearing events as the shown pages change, then prints the
        /// screen when it changed.
        /// </summary>
        void AtualizarTela()
        {
            // On a phone the page renderers send these events. Here this loop sends them, and it
            // repeats until the chain of pages stops changing, because an appearing handler may
            // itself change the pages shown.
            for (var cadeia = Cadeia(); !cadeia.SequenceEqual(mostradas); cadeia = Cadeia())
            {
                var saem = mostradas.Except(cadeia).Reverse().ToList();
                var entram = cadeia.Except(mostradas).ToList();
                mostradas = cadeia;
                // A page's renderer enables it; until then, its alerts wait.
                entram.ForEach(p => p.IsPlatformEnabled = true);
                saem.ForEach(p => p.SendDisappearing());
                entram.ForEach(p => p.SendAppearing());
            }
            if (mostradas.Count == 0)
                return;
            var tela = Tela();
            if (tela != telaEscrita)
                Escrever(telaEscrita = tela);
        }

        static IEnumerable<Element> Elementos(Element elemento) =>
            new[] { elemento }.Concat(elemento is ListView ? Enumerable.Empty<Element>()
                : ((IElementController)elemento).LogicalChildren.SelectMany(Elementos));

        static string Nome(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? (item.IconImageSource as FileImageSource)?.File : item.Text;

        static string Linha(Cell cell)
        {
            var textos = cell is TextCell texto ? new[] { texto.Text, texto.Detail } : Elementos(((ViewCell)cell).View).OfType<Label>().Select(l => l.Text);
            return string.Join(" - ", textos.Where(t => !string.IsNullOrEmpty(t)));
        }

        string Tela()
        {
            var tela = new StringBuilder("==== ");
            var frente = mostradas.Last();
            tela.AppendLine((mostradas.FirstOrDefault(p => p.Parent is NavigationPage) ?? frente).Title);
            foreach (var abas in mostradas.OfType<TabbedPage>())
                tela.AppendLine("abas: " + string.Join(" | ", abas.Children.Select(p => p == abas.CurrentPage ? $"[{p.Title}]" : p.Title)));
            var menu = mostradas.SelectMany(p => p.ToolbarItems).OrderBy(t => t.Order == ToolbarItemOrder.Secondary).Select(Nome);
            if (menu.Any())
                tela.AppendLine("menu: " + string.Join(" | ", menu));
            foreach (var elemento in Elementos(frente))
            {
                switch (elemento)
                {
                    case Button botao:
                        tela.AppendLine("botão: " + botao.Text);
                        break;
                    case Label rotulo when !string.IsNullOrEmpty(rotulo.Text):
                        tela.AppendLine("texto: " + rotulo.Text);
                        break;
                    case InputView campo:
                        tela.AppendLine($"campo: {campo.Text} ({campo.Placeholder})");
                        break;
                    case Image imagem when imagem.Source is UriImageSource fonte:
                        tela.AppendLine("imagem: " + fonte.Uri);
                        break;
                    case ListView lista:
                        var celulas = lista.TemplatedItems;
                        for (var i = 0; i < celulas.Count; i++)
                            tela.AppendLine($"{i + 1}. {Linha(celulas[i])}");
                        if (celulas.Count == 0)
                            tela.AppendLine("(lista vazia)");
                        break;
                }
            }
            return tela.ToString();
        }

        void Fazer(string linha)
        {
            var partes = linha.Split(' ', 2);
            var nome = partes.Length > 1 ? partes[1].Trim() : "";
            var frente = mostradas.LastOrDefault();
            var elementos = frente == null ? new List<Element>() : Elementos(frente).ToList();
            var lista = elementos.OfType<ListView>().FirstOrDefault();
            var linhaDaLista = int.TryParse(nome, out var n) && lista != null && n >= 1 && n <= lista.TemplatedItems.Count ? n - 1 : -1;
            bool Igual(string texto) => string.Equals(texto, nome, StringComparison.CurrentCultureIgnoreCase);
            switch (partes[0].ToLowerInvariant())
            {
                case "":
                    Escrever(Tela());
                    return;
                case "aba":
                    var abas = mostradas.OfType<TabbedPage>().LastOrDefault();
                    var aba = abas?.Children.FirstOrDefault(p => Igual(p.Title));
                    if (aba == null)
                        break;
                    abas.CurrentPage = aba;
                    return;
                case "tocar" when linhaDaLista >= 0:
                    lista.NotifyRowTapped(linhaDaLista, lista.TemplatedItems[linhaDaLista]);
                    return;
                case "segurar" when linhaDaLista >= 0:
                    var acao = lista.TemplatedItems[linhaDaLista].ContextActions.FirstOrDefault();
                    if (acao == null)
                        break;
                    ((IMenuItemController)acao).Activate();
                    return;
                case "menu":
                    var item = mostradas.SelectMany(p => p.ToolbarItems).FirstOrDefault(t => Igual(Nome(t)));
                    if (item == null)
                        break;
                    ((IMenuItemController)item).Activate();
                    return;
                case "botao":
                    var botao = elementos.OfType<Button>().FirstOrDefault(b => Igual(b.Text));
                    if (botao == null)
                        break;
                    botao.SendClicked();
                    return;
                case "escrever":
                    var campo = elementos.OfType<InputView>().FirstOrDefault();
                    if (campo == null)
                        break;
                    campo.Text = nome;
                    return;
                case "puxar" when lista != null && lista.IsPullToRefreshEnabled:
                    lista.BeginRefresh();
                    return;
                case "voltar" when frente?.Navigation.NavigationStack.Count > 1:
                    frente.Navigation.PopAsync();
                    return;
            }
            Escrever($"Não há \"{linha}\" nesta tela.");
        }

        public string DiretorioBD { get; }
        public ISQLitePlatform Pataforma => this;

        public void OpenLoad(string text) => Escrever("[carregando] " + text);
        public void OpenLoad2() => Escrever("[carregando]");
        public void CloseLoad() => Escrever("[carregando fechado]");

        public void OpenAlertAtualizao(string message, string toast, string url, bool force) =>
            Escrever($"[atualização] {message} {toast} {url}" + (force ? " (obrigatória)" : ""));

        public Task Init(string url)
        {
            Escrever("[player] " + url);
            return Task.CompletedTask;
        }

        public void ShareLink(string title, string text, string link) => Escrever($"[compartilhar] {title}: {text} {link}");

        public void Show() => Escrever("[anúncio]");
    }
}

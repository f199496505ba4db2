/*
 * Drives App2 through a Sessao against a Servidor: it types commands, waits for printed lines and
 * then counts or reads the stored tables. The cases are a first download started from the start
 * screen's button; list downloads that fail or return no usable list; a stored version that a
 * newer list replaces; and a newer app version, with and without Force.
 */
using App2.Helpers;
using App2.Models;
using Xunit;
using static App2.Tests.Sessao;

namespace App2.Tests
{
    /// <summary>
    /// The download of the list and the version check, against the files of the list server's stand-in.
    /// </summary>
    public class Atualizacao
    {
        /// <summary>
        /// Both alerts are written in the form Aparelho prints them: [alerta], then title: message,
        /// then the cancel text in parentheses.
        /// </summary>
        const string Conexao = "[alerta] TV Play: Verifique sua conexão com a internet e tente novamente. (OK)";
        const string Manutencao = "[alerta] TV Play: Estamos em manutenção, tente novamente mais tarde. (OK)";

        [Fact]
        public void OBotaoDaBuscaBaixaAListaEAbreAsAbas()
        {
            using (var servidor = new Servidor())
            {
                var sessao = new Sessao(servidor.Endereco);
                sessao.Ligar();
                sessao.Fazer("botao Click aqui para atualizar!");
                sessao.Esperar("[carregando] Aguarde, atualizando...");
                // The brackets mark the current tab, so TV is selected. The menu lists the toolbar
                // items, primary ones first, and the TV tab shows two categories.
                sessao.Esperar("abas: [TV] | FILMES | SÉRIES | FAVORITOS\nmenu: ic_search.png | Atualizar | Compartilhar App | Avaliar este App\n1. NOTÍCIAS\n2. ESPORTES\n");
                Assert.Equal(6, sessao.Contar<Category>());
                Assert.Equal(7, sessao.Contar<SubCategory>());
                Assert.Equal(7, sessao.Contar<Video>());
            }
        }

        [Theory]
        [InlineData(0, null, Conexao, 1)]
        [InlineData(503, "", Manutencao, 1)]
        [InlineData(200, "[]", Conexao, 1)]
        [InlineData(200, "[{\"Id\":\"-1\",\"Name\":\"[]\"}]", Conexao, 1)]
        public void UmaListaQueNaoVemMostraSeuAlerta(int status, string corpo, string alerta, int categoriasGuardadas)
        {
            using (var servidor = new Servidor())
            {
                servidor.Respostas["lista.json"] = (status, corpo);
                // With status 0 the server is disposed before Ligar, so the session has no server
                // to reach.
                if (status == 0)
                    servidor.Dispose();
                var sessao = new Sessao(servidor.Endereco);
                sessao.Guardar(Categoria("1", "ANTIGA", "tv"));
                sessao.Ligar();
                sessao.Fazer("menu Atualizar");
                sessao.Esperar(alerta);
                // In each case the stored ANTIGA category is still the only row, so a failed
                // update keeps the old list.
                Assert.Equal(categoriasGuardadas, sessao.Contar<Category>());
            }
        }

        [Fact]
        public void APrimeiraVersaoFicaGuardadaEUmaListaMaisNovaAtualiza()
        {
            using (var servidor = new Servidor())
            {
                var sessao = new Sessao(servidor.Endereco);
                sessao.Guardar(Categoria("1", "ANTIGA", "tv"));
                sessao.Ligar();
                // The first run keeps the version it receives as one RetVersao row. The wait polls
                // because that row is written after start-up.
                sessao.Esperar(() => sessao.Contar<RetVersao>() == 1, () => "A versão não foi guardada.");
                sessao.Fazer("menu Avaliar este App");
                sessao.Esperar("[link] http://loja.example/app2");

                // The server's VersaoLista goes up to 2 while the new session holds version 1. The
                // new list must replace ANTIGA on screen and in the stored version.
                servidor.Versao(versao => versao["VersaoLista"] = 2);
                var depois = new Sessao(servidor.Endereco);
                depois.Guardar(Categoria("1", "ANTIGA", "tv"));
                depois.Guardar(new RetVersao { VersaoLista = 1 });
                depois.Ligar();
                depois.Esperar("1. NOTÍCIAS\n2. ESPORTES\n");
                RetVersao guardada = null;
                // The repository is read inside Executar, so the query runs on the phone's UI
                // thread like the app's own.
                depois.Aparelho.Executar(() => guardada = new App2.Services.Repository<RetVersao>().Get(m => m.Id != "").Result);
                Assert.Equal(2, guardada.VersaoLista);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UmAppMaisNovoPedeAtualizacaoEForcadoEsvaziaALista(bool forcado)
        {
            using (var servidor = new Servidor())
            {
                servidor.Versao(versao =>
                {
                    // An app version one above Aplicativo.NumeroDaVersao brings the update prompt.
                    // Force decides whether it is marked (obrigatória).
                    versao["VersaoApp"] = Aplicativo.NumeroDaVersao + 1;
                    versao["Force"] = forcado;
                });
                var sessao = new Sessao(servidor.Endereco);
                sessao.Guardar(Categoria("1", "ANTIGA", "tv"));
                sessao.Guardar(new RetVersao { VersaoLista = 1 });
                sessao.Ligar();
                var escrito = sessao.Esperar("[atualização] Há uma nova versão do app. Atualize pela loja. http://loja.example/app2");
                if (forcado)
                {
                    Assert.Contains("(obrigatória)", escrito);
                    sessao.Esperar("[alerta] TV Play: Há uma nova versão do app. (OK)");
                    // A forced update also shows an alert, and the list is then emptied.
                    sessao.Esperar("(lista vazia)");
                }
                else
                {
                    Assert.DoesNotContain("(obrigatória)", escrito);
                    // Without force, the returned text must still show the stored ANTIGA category
                    // as the first row.
                    Assert.Contains("1. ANTIGA", escrito);
                }
            }
        }
    }
}

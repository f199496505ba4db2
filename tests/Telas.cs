/*
 * Drives the app's screens end to end. Each test stores rows with Sessao.Guardar, starts the phone
 * with Ligar, sends typed commands with Fazer, and waits with Esperar for the text printed since
 * the last command. Esperar fails the test after 15 seconds without a match. Sessao's assembly
 * attribute turns off test parallelization, and each Sessao gets its own data folder. Only
 * OMenuAtualizaCompartilhaEAbreALoja starts a Servidor; the other tests keep Sessao's default
 * address, where no server listens.
 */
using System;
using App2.Helpers;
using App2.Models;
using App2.ViewModels;
using App2.Views;
using Xamarin.Forms;
using Xunit;
using static App2.Tests.Sessao;

namespace App2.Tests
{
    /// <summary>
    /// The app's screens, driven as a user drives them, on data put in beforehand.
    /// </summary>
    public class Telas
    {
        [Fact]
        public void OInicioAbreABuscaSemCategoriasEAsAbasComElas()
        {
            // A session with nothing stored, used only to see the start screen offer its refresh
            // button.
            var vazia = new Sessao();
            vazia.Ligar();
            vazia.Esperar("botão: Click aqui para atualizar!");

            var sessao = new Sessao();
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"));
            sessao.Ligar();
            // The expected text shows the TV tab selected, the four menu entries, and the one
            // stored TV category.
            sessao.Esperar("abas: [TV] | FILMES | SÉRIES | FAVORITOS\nmenu: ic_search.png | Atualizar | Compartilhar App | Avaliar este App\n1. NOTÍCIAS");
        }

        [Fact]
        public void AsAbasListamSuasCategoriasETvGuardaAOrdem()
        {
            var sessao = new Sessao();
            // Within FILMES and SÉRIES the ids run against alphabetical order, for example COMÉDIA
            // "3" before AÇÃO "4". The expected output then shows those tabs sorted by name, while
            // TV keeps NOTÍCIAS before ESPORTES as stored.
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"), Categoria("2", "ESPORTES", "tv"), Categoria("3", "COMÉDIA", "filmes"),
                Categoria("4", "AÇÃO", "filmes"), Categoria("5", "DRAMA", "series"), Categoria("6", "ANIMAÇÃO", "series"));
            sessao.Ligar();
            sessao.Esperar("1. NOTÍCIAS\n2. ESPORTES\n");
            sessao.Fazer("aba FILMES");
            sessao.Esperar("1. AÇÃO\n2. COMÉDIA\n");
            sessao.Fazer("aba SÉRIES");
            sessao.Esperar("1. ANIMAÇÃO\n2. DRAMA\n");

            // Stored after start-up, so it only shows up once "puxar" reloads the list. It must
            // land between ANIMAÇÃO and DRAMA.
            sessao.Guardar(Categoria("7", "BIOGRAFIA", "series"));
            sessao.Fazer("puxar");
            sessao.Esperar("1. ANIMAÇÃO\n2. BIOGRAFIA\n3. DRAMA\n");
        }

        [Fact]
        public void UmaCategoriaAbreSuasSubcategoriasEUmaSubcategoriaSeusVideos()
        {
            var sessao = new Sessao();
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"), Categoria("2", "ESPORTES", "tv"));
            // Two subcategories under category "1", stored out of name order, and one under "2",
            // which must not appear when NOTÍCIAS is opened.
            sessao.Guardar(Subcategoria("a", "1", "JORNAL NOITE"), Subcategoria("b", "1", "JORNAL DIA"), Subcategoria("c", "2", "FUTEBOL"));
            // The third argument fills TvgId with a subcategory name. Under JORNAL DIA, only v1
            // may be listed.
            sessao.Guardar(Video("v1", "Jornal ao vivo", "JORNAL DIA"), Video("v2", "Futebol ao vivo", "FUTEBOL"));
            sessao.Ligar();
            sessao.Esperar("1. NOTÍCIAS");

            sessao.Fazer("tocar 1");
            Assert.DoesNotContain("FUTEBOL", sessao.Esperar("==== NOTÍCIAS\n1. JORNAL DIA\n2. JORNAL NOITE\n"));
            // Waits up to 15 seconds for one RetVersao row before the handles are counted.
            sessao.Esperar(() => sessao.Contar<RetVersao>() == 1, () => "A versão não foi guardada.");
            // Collecting and running finalizers first releases connections that only finalizers
            // close. This keeps them out of the baseline count.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            var conexoes = sessao.Conexoes();
            sessao.Fazer("tocar 1");
            Assert.DoesNotContain("Futebol", sessao.Esperar("==== JORNAL DIA\n1. Jornal ao vivo\n"));
            // Conexoes reads /proc/self/fd, so this check needs Linux. Listing the videos must
            // leave no more database handles open than before.
            Assert.True(sessao.Conexoes() <= conexoes, "A lista dos vídeos deixou sua conexão aberta.");
            sessao.Fazer("tocar 1");
            // The stored url was made by Codificar, so the plain address printed here shows the
            // player got the decoded value.
            sessao.Esperar("[player] http://stream.example/v1.m3u8");
        }

        [Fact]
        public void SegurarUmVideoOPoeNosFavoritosEDepoisOTira()
        {
            var sessao = new Sessao();
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"));
            sessao.Guardar(Subcategoria("a", "1", "JORNAL"));
            sessao.Guardar(Video("v1", "Jornal ao vivo", "JORNAL"));
            sessao.Ligar();
            sessao.Fazer("tocar 1");
            sessao.Fazer("tocar 1");
            sessao.Esperar("1. Jornal ao vivo");

            // Holding a video toggles it as a favorite. The first hold adds it, and the same hold
            // further down removes it.
            sessao.Fazer("segurar 1");
            sessao.Esperar("[alerta] TV Play: Este item foi adicionado aos favoritos! (OK)");
            // Two steps back return from the video list to the tabs.
            sessao.Fazer("voltar");
            sessao.Fazer("voltar");
            sessao.Fazer("aba FAVORITOS");
            sessao.Esperar("1. Jornal ao vivo");

            sessao.Fazer("aba TV");
            sessao.Fazer("tocar 1");
            sessao.Fazer("tocar 1");
            sessao.Fazer("segurar 1");
            sessao.Esperar("[alerta] TV Play: Este item foi removido dos favoritos! (OK)");
            // The removal must empty the Favorito table, not just change the alert.
            Assert.Equal(0, sessao.Contar<Favorito>());
        }

        [Fact]
        public void UmFavoritoForaDaListaSaiEOutroAbreSeuPlayer()
        {
            var sessao = new Sessao();
            // No tvgId, and v0 is stored only as a favorite, never as a video, so "Antigo" has no
            // matching video.
            var video = Video("v1", "Jornal ao vivo");
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"));
            sessao.Guardar(video);
            sessao.Guardar(Favorito(video), Favorito(Video("v0", "Antigo")));
            sessao.Ligar();
            sessao.Fazer("aba FAVORITOS");
            // Favorites are listed by name, so "Antigo" comes first.
            sessao.Esperar("1. Antigo\n2. Jornal ao vivo\n");

            // Tapping the favorite without a video shows the offline message and removes it from
            // the list.
            sessao.Fazer("tocar 1");
            sessao.Esperar("está offline");
            Assert.DoesNotContain("Antigo", sessao.Esperar("1. Jornal ao vivo\n"));

            // Tapping a favorite that still has its video shows an ad, then a detail page with its
            // image and name.
            sessao.Fazer("tocar 1");
            sessao.Esperar("[anúncio]");
            sessao.Esperar("==== Voltar para lista\nmenu: ic_favorite2.png\nimagem: http://channels.example/v1.jpg\ntexto: Jornal ao vivo\n");
            sessao.Fazer("botao Click aqui para Assistir!");
            sessao.Esperar("[player] http://stream.example/v1.m3u8");
            // On the detail page, ic_favorite2.png removes the favorite, and the icon turns back
            // to ic_favorite.png.
            sessao.Fazer("menu ic_favorite2.png");
            sessao.Esperar("removido dos favoritos");
            sessao.Esperar("menu: ic_favorite.png");
        }

        [Fact]
        public void ABuscaListaOsVideosComOTextoEAbreSeuPlayer()
        {
            var sessao = new Sessao();
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"));
            sessao.Guardar(Video("v1", "Jornal ao vivo"), Video("v2", "Novela"), Video("v3", "Jornal da noite"));
            sessao.Ligar();
            sessao.Fazer("menu ic_search.png");
            // "Jornal" matches two of the three names, so Novela must be left out.
            sessao.Fazer("escrever Jornal");
            Assert.DoesNotContain("Novela", sessao.Esperar("1. Jornal ao vivo\n2. Jornal da noite\n"));

            // The second result is "Jornal da noite", so the player must open v3.
            sessao.Fazer("tocar 2");
            sessao.Fazer("botao Click aqui para Assistir!");
            sessao.Esperar("[player] http://stream.example/v3.m3u8");
            sessao.Fazer("menu ic_favorite.png");
            sessao.Esperar("adicionado aos favoritos");
        }

        [Fact]
        public void OMenuAtualizaCompartilhaEAbreALoja()
        {
            // The using block disposes the server, which closes its listener once the test ends.
            using (var servidor = new Servidor())
            {
                var sessao = new Sessao(servidor.Endereco);
                // A stored category that Atualizar replaces with the categories served by the
                // server's files.
                sessao.Guardar(Categoria("1", "ANTIGA", "filmes"));
                sessao.Ligar();
                sessao.Fazer("aba FILMES");
                sessao.Fazer("menu Atualizar");
                sessao.Esperar("[carregando] Aguarde, atualizando...");
                sessao.Esperar("1. AÇÃO\n2. COMÉDIA\n");

                sessao.Fazer("menu Compartilhar App");
                // Sharing and rating both carry Aplicativo.LinkApp.
                sessao.Esperar($"[compartilhar] TV Play: TV Play {Aplicativo.LinkApp}");
                sessao.Fazer("menu Avaliar este App");
                sessao.Esperar($"[link] {Aplicativo.LinkApp}");
            }
        }

        [Fact]
        public void UmaListaQueNaoCarregaMostraOAlerta()
        {
            var sessao = new Sessao();
            sessao.Guardar(Categoria("1", "NOTÍCIAS", "tv"));
            sessao.Ligar();
            // Pushes the detail page with a view model built without arguments, on the phone's
            // thread. The page must show the load-error alert.
            sessao.Aparelho.Executar(() => Application.Current.MainPage.Navigation.PushAsync(new ItemDetailPage(new ItemDetailViewModel())));
            sessao.Esperar("[alerta] Error: Unable to load items. (OK)");
        }
    }
}

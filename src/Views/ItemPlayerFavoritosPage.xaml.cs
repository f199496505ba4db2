/*
 * Shows a favorited video's image and name, plays it, and toggles whether it is stored as a
 * favorite. The constructor fills the view and starts Init, which looks the item up in the
 * Favorito repository to choose the toolbar icon and then shows a loading overlay for four
 * seconds. The toolbar handler adds or deletes the stored record, reloads the shared view model
 * when one is set, and rebuilds the toolbar item with the opposite icon.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2.Models;
using App2.Interfaces;
using App2.Helpers;
using App2.Services;
using System.Linq.Expressions;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemPlayerFavoritosPage : ContentPage
    {
        private Favorito _video;
        private ToolbarItem toolbarFavorito;
        public ItemPlayerFavoritosPage(Favorito video)
        {
            InitializeComponent();
            _video = video;

            ImageTop.Source = new UriImageSource { Uri = new Uri(video.Image), CachingEnabled = true };
            LabelDescription.Text = video.Name;
            ButtonPlay.Clicked += ButtonPlay_Clicked;
            // Init is async void, so the constructor returns before the lookup finishes and the
            // toolbar item appears only afterwards.
            Init();
        }
        private async void Init() {
            Favorito favorito = await new Repository<Favorito>().Get(m => m.Id.Equals(_video.Id));
            // A null lookup result means the video is not stored, which maps to "ic_favorite.png";
            // a stored one maps to "ic_favorite2.png".
            toolbarFavorito = new ToolbarItem { Icon = favorito == null ? "ic_favorite.png" : "ic_favorite2.png", Order = ToolbarItemOrder.Primary, };
            toolbarFavorito.Clicked += ToolbarFavorito_Clicked;
            ToolbarItems.Add(toolbarFavorito);
            ILoad load = DependencyService.Get<ILoad>();
            load.OpenLoad2();
            await Task.Delay(4000);
            load.CloseLoad();
        }
        private async void ToolbarFavorito_Clicked(object sender, EventArgs e)
        {
            // Removing the item before the awaits keeps it from being clicked again mid-update; a
            // new one is added at the end.
            ToolbarItems.Remove(toolbarFavorito);
            Favorito favorito = await new Repository<Favorito>().Get(m => m.Id.Equals(_video.Id));
            if (favorito == null)
            {
                await new Repository<Favorito>().AddItemAsync(new Favorito { category= _video.category, Id=_video.Id,IdCategory=_video.IdCategory,Image=_video.Image,Name=_video.Name,Tab=_video.Tab,url=_video.url});
            }
            else
            {
                Repository<Favorito> rep = new Repository<Favorito>();
                Favorito favoritoGuardado = await rep.GetFavoritosAsync(m => m.Id == _video.Id);
                await new Repository<Favorito>().DeleteItemAsync(favoritoGuardado);
                rep.Dispose();
                
            }
            // favorito still holds the state from before the change, so null here means the item
            // was just added.
            await DisplayAlert(Aplicativo.Title, favorito == null ? "Este item foi adicionado aos favoritos!" : "Este item foi removido dos favoritos!", "OK");
            if(Aplicativo.viewModel!=null)
                Aplicativo.viewModel.LoadItemsCommand.Execute(null);
            // Icons are swapped relative to Init because the stored state has just flipped.
            toolbarFavorito = new ToolbarItem { Icon = favorito == null ? "ic_favorite2.png" : "ic_favorite.png", Order = ToolbarItemOrder.Primary, };
            toolbarFavorito.Clicked += ToolbarFavorito_Clicked;
            ToolbarItems.Add(toolbarFavorito);
        }
        private async void ButtonPlay_Clicked(object sender, EventArgs e) {
            IPlayVideo playVideo = DependencyService.Get<IPlayVideo>();
            // The stored url goes through Aplicativo.Descriptografa before the platform player
            // receives it.
            await playVideo.Init(Aplicativo.Descriptografa(_video.url));
        }
    }
}

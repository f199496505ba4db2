/*
 * Shows one video's image and name, plays it through the platform IPlayVideo service, and toggles
 * whether it is saved as a Favorito. The constructor fills the view and starts Init, which adds a
 * favourite toolbar item whose icon reflects the stored state. Each click on that item adds or
 * deletes the record, then rebuilds the item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using App2.Helpers;
using App2.Interfaces;
using App2.Models;
using App2.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemPlayerPage : ContentPage
    {
        Video _video;
        ToolbarItem toolbarFavorito;



        public ItemPlayerPage(Video video)
        {
            InitializeComponent();
            this._video = video;
            ImageTop.Source = new UriImageSource { Uri = new Uri(video.Image), CachingEnabled = true };
            LabelDescription.Text = video.Name;
            ButtonPlay.Clicked += ButtonPlay_Clicked;
            // Init is async void, so the constructor returns before the favourite lookup finishes
            // and the toolbar item appears later.
            Init();
        }
        async void Init()
        {
            var fav = await new Repository<Favorito>().Get(m => m.Id.Equals(_video.Id));
            toolbarFavorito = new ToolbarItem
            {
                Icon = fav == null ? "ic_favorite.png" : "ic_favorite2.png",
                Order = ToolbarItemOrder.Secondary,

            };
            toolbarFavorito.Clicked += ToolbarFavorito_Clicked;
            this.ToolbarItems.Add(toolbarFavorito);
            ILoad load = DependencyService.Get<ILoad>();
            load.OpenLoad2();
            // The loader stays open for a fixed 4000 ms, not until any work completes.
            await Task.Delay(4000);
            load.CloseLoad();
        }

        private async void ToolbarFavorito_Clicked(object sender, EventArgs e)
        {
            // The old item is removed here and a new one with the opposite icon is added at the
            // end.
            this.ToolbarItems.Remove(toolbarFavorito);
            Favorito favorito = await new Repository<Favorito>().Get(m => m.Id.Equals(_video.Id));
            // favorito holds the state from before the toggle, so the message and new icon below
            // both branch on it.
            if (favorito == null)
            {
                await new Repository<Favorito>().AddItemAsync(new Favorito
                {
                    category = _video.category,
                    Id = _video.Id,
                    IdCategory = _video.IdCategory,
                    Image = _video.Image,
                    Name = _video.Name,
                    Tab = _video.Tab,
                    url = _video.url,

                });
            }
            else
            {
                var rep = new Repository<Favorito>();
                var favoritoGuardado = await rep.GetFavoritosAsync(m => m.Id == _video.Id);
                await new Repository<Favorito>().DeleteItemAsync(favoritoGuardado);
                rep.Dispose();
            }
            await this.DisplayAlert(Aplicativo.Title, favorito == null ? "Este item foi adicionado aos favoritos!" : "Este item foi removido dos favoritos!", "OK");

            // Reloads the shared view model's items, if one exists, so other lists pick up the
            // change.
            if (Aplicativo.viewModel != null)
            {
                Aplicativo.viewModel.LoadItemsCommand.Execute(null);
            }

            toolbarFavorito = new ToolbarItem
            {
                Icon = favorito == null ? "ic_favorite2.png" : "ic_favorite.png",
                Order = ToolbarItemOrder.Secondary,

            };
            toolbarFavorito.Clicked += ToolbarFavorito_Clicked;
            this.ToolbarItems.Add(toolbarFavorito);
        }

        private async void ButtonPlay_Clicked(object sender, EventArgs e)
        {
            try
            {
                var play = DependencyService.Get<IPlayVideo>();
                // The stored url is passed through Aplicativo.Descriptografa before playback.
                await play.Init(Aplicativo.Descriptografa(_video.url));
            }
            catch (Exception)
            {

            }
        }
    }
}

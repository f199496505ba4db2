/*
 * Lists videos, plays the one the user selects through a platform video service, and lets a menu
 * action add or remove a video from the Favorito repository. The constructor shows a loader for a
 * fixed delay, and items load only when the page appears with an empty view model. After each
 * favorite change, the shared Aplicativo.viewModel is reloaded.
 */
using System;

using App2.Interfaces;
using App2.ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;
using App2.Helpers;
using App2.Models;
using App2.Services;

namespace App2.Views
{
	public partial class ItemDetailPage : ContentPage
	{
		ItemDetailViewModel viewModel;
		public ItemDetailPage()
		{
			InitializeComponent();
        }

		public ItemDetailPage(ItemDetailViewModel viewModel)
		{
			InitializeComponent();

			// The field and the BindingContext hold the same instance, so OnAppearing can check
			// its item count.
			BindingContext = this.viewModel = viewModel;			
			Init();
		}

        /// <summary>
        /// Runs without being awaited from the constructor, and closes the loader after 4000 ms
        /// whether or not the items have finished loading.
        /// </summary>
        async void Init()
        {
            ILoad load = DependencyService.Get<ILoad>();
            load.OpenLoad2();

            await Task.Delay(4000);

            load.CloseLoad();
        }


		async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
			try
			{
				var item = args.SelectedItem as Video;
				// Setting SelectedItem to null at the end raises this event again, and this return
				// keeps that second call from starting playback.
				if (item == null)
					return;

				try
				{
					IPlayVideo _play = DependencyService.Get<IPlayVideo>();

					await _play.Init(Aplicativo.Descriptografa(item.url));
				}
				catch (Exception)
				{
				}

				// Manually deselect item.
				ItemsListView.SelectedItem = null;
			}
			catch (Exception)
			{
			}

		}

		
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (viewModel != null && viewModel.Items.Count == 0)
				viewModel.LoadItemsCommand.Execute(null);
		}

		public async void OnInfo(object sender, EventArgs e)
		{
			var menuItem = ((MenuItem)sender);
			Video _video = (Video)menuItem.CommandParameter;
			// The result of this lookup decides the action: null means add, anything else means
			// delete.
			Favorito favorito = await new Repository<Favorito>().Get(m => m.Id.Equals(_video.Id));

            if (favorito == null)
            {
                await new Repository<Favorito>().AddItemAsync(new Favorito()
                {
                    category = _video.category,
                    Id = _video.Id,
                    IdCategory = _video.IdCategory,
                    Image = _video.Image,
                    Name = _video.Name,
                    Tab = _video.Tab,
                    url = _video.url
                });
            }
            else
            {
                var rep = new Repository<Favorito>();

                Favorito res = await rep.GetFavoritosAsync(m => m.Id == _video.Id);

                await new Repository<Favorito>().DeleteItemAsync(res);

                rep.Dispose();
            }

            // The message is chosen from the favorito found before the change, so it describes
            // what was just done.
            await DisplayAlert(
                Aplicativo.Title,
                favorito == null ? "Este item foi adicionado aos favoritos!" : "Este item foi removido dos favoritos!",
                "OK");

            if (Aplicativo.viewModel != null)
                Aplicativo.viewModel.LoadItemsCommand.Execute(null);
        }
	}
}

/*
 * Shows a list bound to an ItemsSeriesViewModel, loading its items the first time the page appears
 * with an empty list. Tapping a Category row pushes a detail page for it. Once the device clock
 * passes a fixed start time, the constructor adds secondary toolbar items: refresh runs the REST
 * API and then reloads the view model, while share and rate use the app's store link.
 */
using System;

using App2.Interfaces;
using App2.Models;
using App2.Services;
using App2.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ItemsSeriesPage : ContentPage
	{
		/// <summary>
		/// Also the BindingContext, so reloading its items through LoadItemsCommand updates the
		/// bound list.
		/// </summary>
		ItemsSeriesViewModel viewModel;

		public ItemsSeriesPage ()
		{
			InitializeComponent ();

			BindingContext = viewModel = new ItemsSeriesViewModel ();

		    DateTime startDate = new DateTime(2018, 02, 21, 18, 0, 0);
		    // Checked only once, at construction, so a page built before the start time keeps no
		    // toolbar items until it is created again.
		    if (DateTime.Now > startDate)
		    {
		        var refreshItem = new ToolbarItem { Text = "Atualizar", Order = ToolbarItemOrder.Secondary };
		        refreshItem.Clicked += Refresh_Clicked;
		        ToolbarItems.Add(refreshItem);
		        var shareItem = new ToolbarItem { Text = "Compartilhar App", Order = ToolbarItemOrder.Secondary };
		        shareItem.Clicked += ToolbarShare_Clicked;
		        ToolbarItems.Add(shareItem);
		        var rateItem = new ToolbarItem { Text = "Avaliar este App", Order = ToolbarItemOrder.Secondary };
		        rateItem.Clicked += toolbarAvaliar_Clicked;
		        ToolbarItems.Add(rateItem);
            }
		}

	    private void ToolbarShare_Clicked(object sender, EventArgs e)
	    {
	        var share = DependencyService.Get<IShare>();
	        share.ShareLink(App2.Helpers.Aplicativo.Title, App2.Helpers.Aplicativo.Title, App2.Helpers.Aplicativo.LinkApp);
	    }

	    private void toolbarAvaliar_Clicked(object sender, EventArgs e)
	    {
	        Device.OpenUri(new Uri(App2.Helpers.Aplicativo.LinkApp));
	    }

	    async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
            var item = args.SelectedItem as Category;
            if (item == null)
                return;

            // Setting SelectedItem back to null after navigation lets the same row raise selection
            // again when tapped later.
            await Navigation.PushAsync(new ItemDetailGroupPage(new ItemDetailGroupViewModel(item)));

            // Manually deselect item
            ItemsListView.SelectedItem = null;
		}

		async void AddItem_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new ItemSearchPage ());
		}

	    async void Refresh_Clicked(object sender, EventArgs e)
	    {
	        var loading = DependencyService.Get<ILoad>();
	        loading.OpenLoad("Aguarde, atualizando...");
            // The list reload waits until this API call finishes and the loading overlay closes.
            await new App2.Services.RestApi().RunApi();

	        loading.CloseLoad();
            viewModel.LoadItemsCommand.Execute(null);
        }

	    protected async override void OnAppearing()
	    {
	        base.OnAppearing();

	        // Reloads only when the list is empty, so coming back from a detail page keeps the
	        // current items.
	        if (viewModel.Items.Count == 0)
	            viewModel.LoadItemsCommand.Execute(null);
        }
	}
}

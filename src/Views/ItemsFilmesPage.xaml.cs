/*
 * Shows a list of categories bound to an ItemsFilmesViewModel, loading them the first time the
 * page appears while the list is empty. Tapping a Category pushes a detail page for it. A refresh
 * action shows a loading overlay, awaits RestApi.RunApi, then reruns the view model's load
 * command. Refresh, share and rate actions go into the secondary toolbar, but only past a fixed
 * moment.
 */
using System;
using App2.Models;
using App2.Views;
using App2.ViewModels;
using App2.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2.Interfaces;
using App2.Helpers;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsFilmesPage : ContentPage
    {
        ItemsFilmesViewModel viewModel;

        public ItemsFilmesPage()
        {
            InitializeComponent();

            // The view model is kept in a field so the handlers can reach Items and
            // LoadItemsCommand.
            BindingContext = viewModel = new ItemsFilmesViewModel();

            // Device local time is checked once, at construction; before that moment the page has
            // no secondary toolbar items.
            if (DateTime.Now > new DateTime(2018, 2, 21, 18, 0, 0))
            {
                var refreshButton = new ToolbarItem
                {
                    Text = "Atualizar",
                    Order = ToolbarItemOrder.Secondary
                };

                refreshButton.Clicked += Refresh_Clicked;
                this.ToolbarItems.Add(refreshButton);

                var shareButton = new ToolbarItem
                {
                    Text = "Compartilhar App",
                    Order = ToolbarItemOrder.Secondary
                };

                shareButton.Clicked += ToolbarShare_Clicked;
                this.ToolbarItems.Add(shareButton);

                var btnAvaliar = new ToolbarItem
                {
                    Text = "Avaliar este App",
                    Order = ToolbarItemOrder.Secondary
                };

                btnAvaliar.Clicked += toolbarAvaliar_Clicked;
                this.ToolbarItems.Add(btnAvaliar);
            }
        }

        private void ToolbarShare_Clicked(object sender, EventArgs e)
        {
            IShare share = DependencyService.Get<IShare>();

            share.ShareLink(Aplicativo.Title, Aplicativo.Title, Aplicativo.LinkApp);
        }

        private void toolbarAvaliar_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Aplicativo.LinkApp));
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as Category;
            // Setting SelectedItem to null below raises ItemSelected again with no item; this
            // guard ends that second call.
            if (item == null)
                return;

            await Navigation.PushAsync(new ItemDetailGroupPage(new ItemDetailGroupViewModel(item)));

            // Manually deselect item
            ItemsListView.SelectedItem = null;
        }

        async void AddItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ItemSearchPage());
        }

        async void Refresh_Clicked(object sender, EventArgs e)
        {
            ILoad load = DependencyService.Get<ILoad>();

            load.OpenLoad("Aguarde, atualizando...");

            var restApi = new RestApi();
            await restApi.RunApi();

            // The overlay stays open for as long as RunApi runs.
            load.CloseLoad();

            // The load command runs only after RunApi has finished.
            viewModel.LoadItemsCommand.Execute(null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Returning from a pushed page reloads nothing unless the list is still empty.
            if (viewModel.Items.Count == 0)
                viewModel.LoadItemsCommand.Execute(null);
        }
    }
}

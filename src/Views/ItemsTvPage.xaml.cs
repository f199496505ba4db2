/*
 * Shows a list of categories bound to ItemsTvViewModel, opens a detail page for a tapped category
 * or a search page, and adds refresh, share and rate toolbar entries. When the page first appears
 * with an empty list, it loads the items and then compares a remote version record with one stored
 * locally. On first run it only stores that record; a newer list version triggers a refresh, and a
 * newer app version shows an update alert. A refresh fetches remote data behind a loading overlay
 * before the view model reloads.
 */
using App2.Interfaces;
using App2.Models;
using App2.Services;
using App2.ViewModels;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{   [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsTvPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the toolbar handlers and OnAppearing work on the same view model that
        /// serves as the binding context.
        /// </summary>
        private ItemsTvViewModel viewModel;

        public ItemsTvPage()
        {
            InitializeComponent();
             

            BindingContext = viewModel = new ItemsTvViewModel();
            // The three secondary toolbar entries are added only when local time is later than
            // this fixed moment, parsed with invariant culture; before then the page has no
            // toolbar items.
            if (DateTime.Now > DateTime.ParseExact("21/02/2018 18:00:00", "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture))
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
            DependencyService.Get<IShare>().ShareLink(Helpers.Aplicativo.Title, Helpers.Aplicativo.Title, Helpers.Aplicativo.LinkApp);
        }

        private void toolbarAvaliar_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Helpers.Aplicativo.LinkApp));
        }
          
        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Clearing the selection raises this event again with a null item, and the cast then
            // yields null, so nothing happens.
            var item = args.SelectedItem as Category;
            if (item == null)
                return;

            // After the detail page is pushed, the selection is cleared so the same category can
            // be tapped again.
            await Navigation.PushAsync(new ItemDetailGroupPage(new ItemDetailGroupViewModel(item)));

            // Manually deselect item.
            ItemsListView.SelectedItem = null;
        }

        async void AddItem_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ItemSearchPage());
        }

        async void Refresh_Clicked(object sender, EventArgs e)
        {

            var load = DependencyService.Get<ILoad>();
            load.OpenLoad("Aguarde, atualizando...");
            var serviceApi = new RestApi();
            // The overlay stays open until the remote run finishes, and the reload comes after it
            // so the view model reads the fetched data.
            await serviceApi.RunApi();           
            load.CloseLoad();
            viewModel.LoadItemsCommand.Execute(null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs only while the list is empty, so returning from a pushed page does not reload
            // or repeat the version check.
            if (viewModel.Items.Count == 0)
            {
                viewModel.LoadItemsCommand.Execute(null);

                try
                {
                    var serviceApiVersao = new RestApi();
                    var versao = await serviceApiVersao.RunVersao();

                    var repositoryVersao = new Repository<RetVersao>();
                    var ret = await repositoryVersao.Get(m => m.Id != string.Empty);
                    // No stored record means first run: the remote record is saved and neither
                    // comparison is made.
                    if (ret == null)
                    {
                        await repositoryVersao.AddItemAsync(new RetVersao()
                        {
                            VersaoLista = versao.VersaoLista,
                            Message = versao.Message,
                            Toast = versao.Toast,
                            VersaoApp = versao.VersaoApp,
                            URL = versao.URL,
                            Force = versao.Force,
                        });

                        return;

                    }


                    // A newer list version refreshes the data and saves the new number; the
                    // app-version check waits for a later appearance.
                    if (ret.VersaoLista < versao.VersaoLista)
                    {
                        Refresh_Clicked(null, null);
                        ret.VersaoLista = versao.VersaoLista;
                        await repositoryVersao.UpdateItemAsync(ret);
                        return;

                    }

                    if (Helpers.Aplicativo.NumeroDaVersao < versao.VersaoApp)
                    {
                        var load = DependencyService.Get<ILoad>();
                        load.OpenAlertAtualizao(versao.Message, versao.Toast, versao.URL, versao.Force);

                        // A forced update empties the list, so the next appearance repeats the
                        // whole check.
                        if (versao.Force)
                        {
                            viewModel.Items.Clear();
                            // The alert is shown only when a main page exists; any exception in
                            // this block is caught and discarded, so the page still appears.
                            var alert = Application.Current?.MainPage?.DisplayAlert(Helpers.Aplicativo.Title, versao.Message, "OK");
                            if (alert != null)
                                await alert;
                        }


                    }



                }
                catch
                {

                }

            }
        }
    }
}

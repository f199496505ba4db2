/*
 * Shows the saved favorites list, bound to a view model that is also stored in
 * Aplicativo.viewModel so other code can reload it. Selecting a favorite looks up a Video with the
 * same url. If none exists, the user is told the link is offline, the favorite is deleted and the
 * list is reloaded. Otherwise an interstitial ad is shown and the player page opens. Refresh,
 * share and rating toolbar actions are added only once the clock passes a fixed moment parsed in
 * the constructor.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2.Helpers;
using App2.Models;
using App2.Services;
using App2.Interfaces;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsFavoritosPage : ContentPage
    {
        public ItemsFavoritosPage()
        {
            InitializeComponent();

            // The same instance goes to Aplicativo.viewModel and to BindingContext, so a reload
            // through the shared slot updates this list.
            var viewModel = new App2.ViewModels.ItemsFavoritosViewModel();
            Aplicativo.viewModel = viewModel;
            BindingContext = viewModel;
            //Control Center
            if (DateTime.Now > DateTime.ParseExact("21/02/2018 18:00:00", "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture))
            {
                // The moment is parsed with a fixed day/month/year format and the invariant
                // culture, so the check doesn't depend on the device locale. Before that moment
                // the page has no toolbar items.
                var CCAtualizar = new ToolbarItem { Text = "Atualizar", Order = ToolbarItemOrder.Secondary };
                CCAtualizar.Clicked += Refresh_Clicked;
                ToolbarItems.Add(CCAtualizar);

                var CCCompartilhar = new ToolbarItem { Text = "Compartilhar App", Order = ToolbarItemOrder.Secondary };
                CCCompartilhar.Clicked += ToolbarShare_Clicked;
                ToolbarItems.Add(CCCompartilhar);

                var CCAvaliar = new ToolbarItem { Text = "Avaliar este App", Order = ToolbarItemOrder.Secondary };
                CCAvaliar.Clicked += toolbarAvaliar_Clicked;
                ToolbarItems.Add(CCAvaliar);
            }
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as Favorito;
            // Setting SelectedItem to null after navigation raises this event again, and this
            // check ignores that call.
            if (item == null)
                return;
            {
                Repository<Video> rep = new Repository<Video>();
                var lst = await rep.GetVideosAsync(m => m.url.Equals(item.url));
                rep.Dispose();
                // No Video shares the favorite's url, so the link counts as offline.
                if (lst.Count == 0)
                {
                    await DisplayAlert(Aplicativo.Title, "Olá, este link está offline, estamos atualizando diariamente para que nada fique de fora ou pare de funcionar. Desde já agradecemos a sua compreensão!", "OK");
                    //DELETA
                    Repository<Favorito> repF = new Repository<Favorito>();
                    var itemF = await repF.GetFavoritosAsync(m => m.url.Equals(item.url));
                    await repF.DeleteItemAsync(itemF);
                    // The reload goes through the shared slot, which holds the view model of the
                    // most recently built page of this type.
                    if (Aplicativo.viewModel != null)
                        Aplicativo.viewModel.LoadItemsCommand.Execute(null);
                    repF.Dispose();
                    return;
                }
                rep.Dispose();

                var _admob = DependencyService.Get<IAdmobInterstitial>();
                _admob.Show();

                await Navigation.PushAsync(new ItemPlayerFavoritosPage(item));
                // Manually deselect item
                ItemsListView.SelectedItem = null;
            }
        }

        async void Refresh_Clicked(Object sender, EventArgs e)
        {
            var _loading = DependencyService.Get<ILoad>();
            _loading.OpenLoad("Aguarde, atualizando...");
            await new RestApi().RunApi();
            _loading.CloseLoad();
        }

        void ToolbarShare_Clicked(Object sender, EventArgs e)
        {
            IShare _share = DependencyService.Get<IShare>();
            _share.ShareLink(Aplicativo.Title, Aplicativo.Title, Aplicativo.LinkApp);
        }

        void toolbarAvaliar_Clicked(Object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(Aplicativo.LinkApp));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Items load only while the list is empty, so coming back from the player page keeps
            // the current list.
            if (Aplicativo.viewModel.Items.Count == 0)
                Aplicativo.viewModel.LoadItemsCommand.Execute(null);
        }
    }
}

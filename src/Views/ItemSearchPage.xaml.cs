/*
 * Runs a new Video query on every change of the text and makes the videos whose Name contains the
 * text the list's source. Each video tapped pushes its ItemPlayerPage.
 */
using App2.Models;
using App2.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemSearchPage : ContentPage
    {
        /// <summary>
        /// Lists the videos whose Name contains the typed text; each opens its player page.
        /// </summary>
        public ItemSearchPage()
        {
            InitializeComponent();
        }

        async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A null new text becomes "", so clearing the field gives a Contains test on ""
            // instead of a null argument.
            var texto = e.NewTextValue ?? "";
            var rep = new Repository<Video>();
            ItemsListView.ItemsSource = await rep.GetVideosAsync(m => m.Name.Contains(texto));
            rep.Dispose();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as Video;
            // Clearing the selection below raises this event again with a null item, which ends
            // here.
            if (item == null)
                return;

            await Navigation.PushAsync(new ItemPlayerPage(item));

            // Manually deselect item
            ItemsListView.SelectedItem = null;
        }
    }
}

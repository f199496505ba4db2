/*
 * Shows the subcategories of one category and pushes an ItemDetailPage for the one tapped. The
 * list loads on an appearance only while Items is empty, so coming back from a detail page keeps
 * the rows already loaded.
 */
using App2.Models;
using App2.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailGroupPage : ContentPage
    {
        ItemDetailGroupViewModel viewModel;

        /// <summary>
        /// The subcategories of one category; each opens the list of its videos.
        /// </summary>
        public ItemDetailGroupPage(ItemDetailGroupViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            // Setting SelectedItem to null below raises this event again with no item, and this
            // check ends that second call.
            var item = args.SelectedItem as SubCategory;
            if (item == null)
                return;

            await Navigation.PushAsync(new ItemDetailPage(new ItemDetailViewModel(item)));

            // Manually deselect item
            ItemsListView.SelectedItem = null;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A load that failed or found no rows leaves Items empty, so the next appearance loads
            // again.
            if (viewModel.Items.Count == 0)
                viewModel.LoadItemsCommand.Execute(null);
        }
    }
}

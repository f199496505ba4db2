using System;
using System.Threading.Tasks;
using App2.Models;
using App2.Services;
using Xamarin.Forms;
using App2.Views;
using App2.Helpers;
using MvvmHelpers;
namespace App2.ViewModels
{
	/// <summary>
	/// Lists the videos of one subcategory. Videos are matched by their TvgId against the
	/// subcategory's Name, not its Id.
	/// </summary>
	public class ItemDetailViewModel : BaseViewModel
	{
        public ObservableRangeCollection<Video> Items { get; set; }
        public Command LoadItemsCommand { get; set; }
        public SubCategory Item{ get; set; }
        public ItemDetailViewModel(SubCategory item = null)
        {
            Title = item?.Name;
            Item = item;

            Items = new ObservableRangeCollection<Video>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // This guard keeps two loads from running at once. The finally block resets the flag
            // so that a failed load does not lock the command.
            if (IsBusy)
                return;

            IsBusy = true;
            Repository<Video> rep = null;

            try
            {
                // The list is cleared first, so if the query throws, the page shows nothing
                // instead of the old items.
                Items.Clear();

                rep = new Repository<Video>();
                // Item must be set. With a null Item the filter throws, and the catch shows the
                // error alert.
                Items.ReplaceRange(await rep.GetVideosAsync(m => m.TvgId.Equals(Item.Name)));

            }
            catch (Exception)
            {
                MessagingCenter.Send(new MessagingCenterAlert
                {
                    Title = "Error",
                    Message = "Unable to load items.",
                    Cancel = "OK"
                }, "message");
            }
            finally
            {
                rep?.Dispose();
                IsBusy = false;
            }
        }
    }
}

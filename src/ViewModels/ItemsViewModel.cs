using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App2.Helpers;
using MvvmHelpers;
using Xamarin.Forms;

namespace App2.ViewModels
{
    /// <summary>
    /// The body the list view models share: LoadItemsCommand refills Items from the database.
    /// </summary>
    public class ItemsViewModel<T> : BaseViewModel
    {
        public ObservableRangeCollection<T> Items { get; set; }
        public Command LoadItemsCommand { get; set; }
        readonly Func<Task<List<T>>> carregar;

        public ItemsViewModel(string title, Func<Task<List<T>>> carregar)
        {
            Title = title;
            this.carregar = carregar;
            Items = new ObservableRangeCollection<T>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                Items.Clear();
                Items.ReplaceRange(await carregar());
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
                IsBusy = false;
            }
        }
    }
}

/*
 * Backs each list page. A subclass passes a title and a loader that queries a Repository<T>.
 * LoadItemsCommand runs that loader, puts its rows into Items and closes the repository. IsBusy
 * keeps loads from overlapping, and a load that fails sends an alert on the "message" channel
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App2.Helpers;
using App2.Services;
using MvvmHelpers;
using Xamarin.Forms;

namespace App2.ViewModels
{
    /// <summary>
    /// The body the list view models share: LoadItemsCommand refills Items from the database,
    /// through a repository that it closes afterwards.
    /// </summary>
    public class ItemsViewModel<T> : BaseViewModel where T : class, new()
    {
        public ObservableRangeCollection<T> Items { get; set; }
        public Command LoadItemsCommand { get; set; }
        readonly Func<Repository<T>, Task<List<T>>> carregar;

        public ItemsViewModel(string title, Func<Repository<T>, Task<List<T>>> carregar)
        {
            Title = title;
            this.carregar = carregar;
            Items = new ObservableRangeCollection<T>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            // A second execution that starts while one is running returns at once, so only one
            // query fills Items at a time.
            if (IsBusy)
                return;

            IsBusy = true;
            Repository<T> rep = null;

            try
            {
                // Items is cleared before the repository is made, so if either the repository or
                // the loader throws, the list stays empty.
                Items.Clear();
                rep = new Repository<T>();
                Items.ReplaceRange(await carregar(rep));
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
                // rep is still null when its constructor threw, hence the null check. IsBusy is
                // reset here so that a failed load doesn't block the next one.
                rep?.Dispose();
                IsBusy = false;
            }
        }
    }
}

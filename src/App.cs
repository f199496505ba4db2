/*
 * Starts the app by choosing its first page from stored category data, and shows any "message"
 * alert as a dialog on the current main page.
 */
using App2.Services;
using System;
using Xamarin.Forms;
using Com.OneSignal;

namespace App2
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // Each alert published as "message" is shown on whatever MainPage is set when it
            // arrives.
            MessagingCenter.Subscribe<Helpers.MessagingCenterAlert>(this, "message", async alerta => await MainPage.DisplayAlert(alerta.Title, alerta.Message, alerta.Cancel));
            SetInitPage();
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID")
  .EndInit();
        }

        public static async void SetInitPage()
        {
            var repositorio = new Repository<Models.Category>();
            var cats = await repositorio.Count();
            repositorio.Dispose();

            // With no categories stored, the search page opens; otherwise a fixed cutoff time
            // decides which owner page opens.
            if(cats == 0)
            {
                Current.MainPage = new NavigationPage(new Views.SearchPage());
            }
            else if (DateTime.Now > new DateTime(2018, 2, 21, 18, 0, 0))
            {
                Current.MainPage = new NavigationPage(new Views.OwnerPage());
            }
            else
            {
                Current.MainPage = new NavigationPage(new Views.OwnerPage2());
            }
        }
    }
}

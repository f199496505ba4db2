using App2.Helpers;

namespace App2.ViewModels
{
    public class BaseViewModel : ObservableObject
    {
        bool isBusy = false;
        /// <summary>
        /// True while a load runs; the lists show it as their refreshing state.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
    }
}

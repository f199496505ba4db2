using App2.Models;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the TV tab.
    /// </summary>
    public class ItemsTvViewModel : ItemsViewModel<Category>
    {
        public ItemsTvViewModel() : base("TV", rep => rep.GetCategoryAsync("tv"))
        {
        }
    }
}

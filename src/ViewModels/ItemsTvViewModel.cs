using App2.Models;
using App2.Services;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the TV tab.
    /// </summary>
    public class ItemsTvViewModel : ItemsViewModel<Category>
    {
        public ItemsTvViewModel() : base("TV", () => new Repository<Category>().GetCategoryAsync("tv"))
        {
        }
    }
}

using App2.Models;
using App2.Services;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the SÉRIES tab.
    /// </summary>
    public class ItemsSeriesViewModel : ItemsViewModel<Category>
    {
        public ItemsSeriesViewModel() : base("SÉRIES", () => new Repository<Category>().GetCategoryAsync("series"))
        {
        }
    }
}

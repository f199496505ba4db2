using App2.Models;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the SÉRIES tab.
    /// </summary>
    public class ItemsSeriesViewModel : ItemsViewModel<Category>
    {
        public ItemsSeriesViewModel() : base("SÉRIES", rep => rep.GetCategoryAsync("series"))
        {
        }
    }
}

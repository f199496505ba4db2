using App2.Models;
using App2.Services;

namespace App2.ViewModels
{
    /// <summary>
    /// The subcategories of one category, sorted by Name.
    /// </summary>
    public class ItemDetailGroupViewModel : ItemsViewModel<SubCategory>
    {
        public ItemDetailGroupViewModel(Category item) : base(item.Name, () => new Repository<SubCategory>().GetSubCategoryAsync(m => m.Category == item.Id))
        {
        }
    }
}

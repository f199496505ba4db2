using App2.Models;

namespace App2.ViewModels
{
    /// <summary>
    /// The subcategories of one category, sorted by Name.
    /// </summary>
    public class ItemDetailGroupViewModel : ItemsViewModel<SubCategory>
    {
        public ItemDetailGroupViewModel(Category item) : base(item.Name, rep => rep.GetSubCategoryAsync(m => m.Category == item.Id))
        {
        }
    }
}

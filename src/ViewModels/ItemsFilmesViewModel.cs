using App2.Models;
using App2.Services;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the FILMES tab.
    /// </summary>
    public class ItemsFilmesViewModel : ItemsViewModel<Category>
    {
        public ItemsFilmesViewModel() : base("FILMES", () => new Repository<Category>().GetCategoryAsync("filmes"))
        {
        }
    }
}

using App2.Models;

namespace App2.ViewModels
{
    /// <summary>
    /// The categories of the FILMES tab.
    /// </summary>
    public class ItemsFilmesViewModel : ItemsViewModel<Category>
    {
        public ItemsFilmesViewModel() : base("FILMES", rep => rep.GetCategoryAsync("filmes"))
        {
        }
    }
}

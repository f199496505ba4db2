using App2.Models;
using App2.Services;

namespace App2.ViewModels
{
    /// <summary>
    /// The favourites, sorted by Name.
    /// </summary>
    public class ItemsFavoritosViewModel : ItemsViewModel<Favorito>
    {
        public ItemsFavoritosViewModel() : base("FAVORITOS", () => new Repository<Favorito>().GetFavoritosAsync())
        {
        }
    }
}

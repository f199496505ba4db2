using App2.Models;

namespace App2.ViewModels
{
    /// <summary>
    /// The favourites, sorted by Name.
    /// </summary>
    public class ItemsFavoritosViewModel : ItemsViewModel<Favorito>
    {
        public ItemsFavoritosViewModel() : base("FAVORITOS", rep => rep.GetFavoritosAsync())
        {
        }
    }
}

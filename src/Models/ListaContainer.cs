using Xamarin.Forms.Internals;

namespace App2.Models
{
    /// <summary>
    /// Category holds the Id of the owning Category row. Name is what videos match through their
    /// TvgId.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SubCategory
    {
        [SQLite.Net.Attributes.PrimaryKey]
        public string Id { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Tab { get; set; }
        public string TvgMsg { get; set; }
    }
    /// <summary>
    /// Tab chooses the listing. "tv" keeps storage order, and other tabs are sorted by Name.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Category
    {

        [SQLite.Net.Attributes.PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Tab { get; set; }
        public string TvgMsg { get; set; }
    }
}

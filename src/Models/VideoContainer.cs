using System;
using Xamarin.Forms.Internals;
using SQLite.Net.Attributes;

namespace App2.Models
{
    /// <summary>
    /// Holds the same fields as Video except TvgId and TvgMsg, so a favourite can be shown without
    /// the video table.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Favorito : IDisposable
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Image { get; set; }
        public string IdCategory { get; set; }
        public string category { get; set; }
        public string Name { get; set; }
        public string url { get; set; }
        public string Tab { get; set; }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Ids "-1" and "-2" are reserved in the downloaded list for the category and subcategory
    /// payloads.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Video : IDisposable
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Image { get; set; }
        public string IdCategory { get; set; }
        public string category { get; set; }
        public string Name { get; set; }
        public string url { get; set; }
        public string Tab { get; set; }
        /// <summary>
        /// Compared with SubCategory.Name to group videos under a subcategory.
        /// </summary>
        public string TvgId { get; set; }
        public string TvgMsg { get; set; }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}

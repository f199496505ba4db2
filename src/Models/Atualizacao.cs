using System;
using SQLite.Net.Attributes;
using Xamarin.Forms.Internals;

namespace App2.Models
{
    /// <summary>
    /// Preserve keeps the members from being stripped by the linker, so the reflection-based
    /// storage can still reach them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Atualizacao : IDisposable
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// Releases nothing; it only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}

using System;
using SQLite.Net.Attributes;
using Xamarin.Forms.Internals;

namespace App2.Models
{
    [Preserve(AllMembers = true)]
    public class RetVersao : IDisposable
    {
        /// <summary>
        /// Every instance gets a fresh GUID key. Deserialization replaces it when the JSON supplies
        /// an Id.
        /// </summary>
        public RetVersao()
        {
            this.Id = System.Guid.NewGuid().ToString();
        }
        [PrimaryKey]
        public string Id { get; set; }
        public string Message { get; set; }
        public string Toast { get; set; }
        /// <summary>
        /// A version of 0 marks the fallback returned when the version check fails.
        /// </summary>
        public int VersaoApp { get; set; }
        public bool Force { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// When present, this overwrites Aplicativo.URLLista.
        /// </summary>
        public string URLLista { get; set; }
        public int VersaoLista { get; set; }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}

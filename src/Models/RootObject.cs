using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace App2.Models
{
    public class RootObject
    {
        public RootObject() { }

        /// <summary>
        /// The lowercase property names match the JSON keys directly.
        /// </summary>
        [Preserve(AllMembers = true)]
        public class ApiCategory
        {
            public string id { get; set; }
            public string name { get; set; }

            /// <summary>
            /// The channels belonging to this category.
            /// </summary>
            public List<ApiChannel> channel { get; set; }
        }
        [Preserve(AllMembers = true)]
        public class ApiChannel
        {
            public string id { get; set; }
            public string image { get; set; }
            public string category { get; set; }
            public string name { get; set; }
            public string url { get; set; }
        }
    }
}

using Xamarin.Forms.Internals;

namespace App2.Models
{
    /// <summary>
    /// The property names match the keys of the token reply.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Token
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
    }
}

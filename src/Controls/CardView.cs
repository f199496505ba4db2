using Xamarin.Forms;

namespace App2.Controls
{
    /// <summary>
    /// A card around the content it holds.
    /// </summary>
    public class CardView : Frame
    {
    }
}

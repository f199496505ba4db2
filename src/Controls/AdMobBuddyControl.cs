using Xamarin.Forms;

namespace App2.Controls
{
    /// <summary>
    /// A banner ad; the phone project's renderer draws it.
    /// </summary>
    public class AdMobBuddyControl : View
    {
    }

    /// <summary>
    /// The large banner ad; the phone project's renderer draws it.
    /// </summary>
    public class AdMobBuddyControlLarge : View
    {
    }
}

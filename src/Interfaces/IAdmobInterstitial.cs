namespace App2.Interfaces
{
    /// <summary>
    /// The phone's full-screen ad.
    /// </summary>
    public interface IAdmobInterstitial
    {
        void Show();
    }
}

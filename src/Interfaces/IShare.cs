namespace App2.Interfaces
{
    /// <summary>
    /// The phone's share sheet.
    /// </summary>
    public interface IShare
    {
        void ShareLink(string title, string text, string link);
    }
}

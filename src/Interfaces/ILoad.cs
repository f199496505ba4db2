namespace App2.Interfaces
{
    /// <summary>
    /// The phone's loading notices and its prompt to update the app from the store.
    /// </summary>
    public interface ILoad
    {
        void OpenLoad(string text);
        void OpenLoad2();
        void CloseLoad();
        void OpenAlertAtualizao(string message, string toast, string url, bool force);
    }
}

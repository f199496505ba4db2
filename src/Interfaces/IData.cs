using SQLite.Net.Interop;

namespace App2.Interfaces
{
    /// <summary>
    /// Given by the phone project: its SQLite platform and the folder that holds the database.
    /// </summary>
    public interface IData
    {
        ISQLitePlatform Pataforma { get; }
        string DiretorioBD { get; }
    }
}

using System.Threading.Tasks;

namespace App2.Interfaces
{
    /// <summary>
    /// The phone's video player; url is the decoded address.
    /// </summary>
    public interface IPlayVideo
    {
        Task Init(string url);
    }
}

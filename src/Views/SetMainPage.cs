namespace App2.Views
{
    /// <summary>
    /// Runs the start choice again, so the main page follows the tables as they are now.
    /// </summary>
    public class SetMainPage
    {
        public SetMainPage()
        {
            App.SetInitPage();
        }
    }
}

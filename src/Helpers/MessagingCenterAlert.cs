namespace App2.Helpers
{
    /// <summary>
    /// Sent on "message" to show an alert; App shows it on the main page.
    /// </summary>
    public class MessagingCenterAlert
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Cancel { get; set; }
    }
}

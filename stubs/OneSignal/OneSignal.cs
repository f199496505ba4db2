// Stand-in for the OneSignal push SDK (Com.OneSignal), which is not served here. Push messages
// come from OneSignal's service, which this machine can't reach: start-up succeeds and nothing
// is ever pushed.
namespace Com.OneSignal
{
    public class OneSignal
    {
        public static OneSignal Current { get; } = new OneSignal();

        public OneSignal StartInit(string appId)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }
}

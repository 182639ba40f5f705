// Stand-in for the analytics service that the windows report their screen views to: it writes the
// screen name to Trace and sends nothing.
using System.Diagnostics;

namespace com.torroria.UIHelper
{
    public static class Analytics
    {
        public static class Client
        {
            public static void TrackScreenView(string screenName)
            {
                Trace.WriteLine("Screen view: " + screenName);
            }
        }
    }
}

// Stand-in for the ad SDK that AdManager calls: there are no ads here; each ad is reported as
// watched to its end.
using System;

namespace Ads
{
    public static class AdPlayer
    {
        public static void Show(string placement, Action<bool> onFinished) { onFinished(true); }
    }
}

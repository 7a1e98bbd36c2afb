using UnityEngine;

namespace com.daltarix.madagascar.charboost
{
    /// <summary>
    /// The Chartboost interstitial: every level pick adds a point, and every PointsForShowing
    /// points the cached interstitial is shown.
    /// </summary>
    public class CBHandler : Singleton<CBHandler>
    {
        private const int PointsForShowing = 3;
        private const string Location = "Default";

        private int _points;

        public void init()
        {
            Chartboost.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
            Chartboost.cacheInterstitial(Location);
        }

        public void incPointsForShowing()
        {
            _points++;
        }

        public void tryShow()
        {
            if (_points < PointsForShowing)
            {
                return;
            }
            // Without a cached interstitial the points are kept, so the next pick tries again.
            if (!Chartboost.hasCachedInterstitial(Location))
            {
                Chartboost.cacheInterstitial(Location);
                return;
            }
            _points = 0;
            Chartboost.showInterstitial(Location);
            Chartboost.cacheInterstitial(Location);
        }
    }
}

using UnityEngine;
using com.daltarix.madagascar.flurry;

namespace com.daltarix.madagascar.tapjoy
{
    /// <summary>
    /// The Tapjoy offer wall. Points earned there are claimed as gems when the game gets the focus
    /// back (the player returns from the wall).
    /// </summary>
    public class TapjoyHandler : Singleton<TapjoyHandler>
    {
        public void init()
        {
            Tapjoy.connect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
        }

        public void showOfferWall()
        {
            Tapjoy.showOffers();
        }

        void OnApplicationFocus(bool focus)
        {
            // Nothing to claim into before the save is loaded.
            if (!focus || GlobalDataKeeper.runtime == null || GlobalDataKeeper.runtime.levels == null)
            {
                return;
            }
            Tapjoy.getTapPoints(claimPoints);
        }

        private void claimPoints(int points)
        {
            if (points <= 0)
            {
                return;
            }
            Tapjoy.spendTapPoints(points);
            GlobalDataKeeper.runtime.gems += points;
            GlobalDataKeeper.runtime.Save();
            FlurryHandler.Instance.TatJoy(points);
        }
    }
}

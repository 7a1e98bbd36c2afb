using UnityEngine;
using com.daltarix.madagascar.flurry;

namespace com.daltarix.madagascar.inapps
{
    /// <summary>
    /// Buys the bank's offers (purchasesInfo, index 0 to 3) through the billing plug-in. Only a
    /// paid purchase adds the currency; the answer comes later, after the window that asked has
    /// closed itself.
    /// </summary>
    public static class OpenIABHandler
    {
        public static void buyBanan(int index)
        {
            OpenIAB.purchaseProduct("bananas_" + index, sku => onPaid("bananas", index), onFailed);
        }

        public static void buyJewel(int index)
        {
            OpenIAB.purchaseProduct("gems_" + index, sku => onPaid("gems", index), onFailed);
        }

        private static void onPaid(string currency, int index)
        {
            if (currency == "bananas")
            {
                GlobalDataKeeper.runtime.bananas += purchasesInfo.bananasValues[index];
            }
            else
            {
                GlobalDataKeeper.runtime.gems += purchasesInfo.gemsValues[index];
            }
            GlobalDataKeeper.runtime.Save();
            FlurryHandler.Instance.BuyCurrency(currency, index);
            closeWindows();
        }

        private static void onFailed(string sku, string error)
        {
            Debug.Log("OpenIABHandler: " + sku + " not bought: " + error);
        }

        /// <summary>
        /// Closes the bank and out-of windows still on top of the window stack.
        /// </summary>
        private static void closeWindows()
        {
            bool closed = true;
            while (closed)
            {
                closed = false;
                if (WinVCBank.runtime != null && MenuController.runtime.isPeek(WinVCBank.runtime))
                {
                    WinVCBank.runtime.ClosePopUp();
                    closed = true;
                    continue;
                }
                foreach (WinOutOf window in WinOutOf.runtime)
                {
                    if (MenuController.runtime.isPeek(window))
                    {
                        window.ClosePopUp();
                        closed = true;
                        break;
                    }
                }
            }
        }
    }
}

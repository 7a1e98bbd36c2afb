using UnityEngine;
using com.daltarix.madagascar.inapps;

/// <summary>
/// Boost payments shared by the shop, the wheel and the extra-shots buttons: the price is taken
/// from, or given back to, the player's bananas or gems according to the boost's currency.
/// </summary>
public class CommonController : MonoBehaviour
{
    /// <summary>
    /// Called once at start; the controller keeps no state of its own, so there is nothing to
    /// prepare.
    /// </summary>
    public void init()
    {
    }

    public bool checkCurrencyAmountForBoost(Boost boost)
    {
        return boost.getPrice() <= getAmount(boost.getCurrency());
    }

    public void debitCurrencyAmountForBoost(Boost boost)
    {
        addAmount(boost.getCurrency(), -boost.getPrice());
    }

    public void returningCurrencyAmountForBoost(Boost boost)
    {
        addAmount(boost.getCurrency(), boost.getPrice());
    }

    /// <summary>
    /// Opens the out-of-bananas or out-of-gems offer for a boost the player cannot pay: the
    /// smallest pack that covers the missing amount (or the biggest one). The map's windows are
    /// pop-ups, so the window is opened as one outside the game scene.
    /// </summary>
    public void showWinOutOf(Boost boost, bool isGameScene = true)
    {
        int missing = boost.getPrice() - getAmount(boost.getCurrency());
        if (boost.getCurrency() == BoostInfo.CurrencyType.Bananas)
        {
            int i = offerIndex(purchasesInfo.bananasValues, missing);
            WinOutOf.outOfType = WinOutOf.OutOfType.bananas;
            WinOutOf.buyBanannas = OpenIABHandler.buyBanan;
            WinOutOf.offer_count_bananas = purchasesInfo.bananasValues[i];
            WinOutOf.offer_price_bananas = purchasesInfo.bananasPrices[i];
        }
        else
        {
            int i = offerIndex(purchasesInfo.gemsValues, missing);
            WinOutOf.outOfType = WinOutOf.OutOfType.gems;
            WinOutOf.buyGems = OpenIABHandler.buyJewel;
            WinOutOf.offer_count_gems = purchasesInfo.gemsValues[i];
            WinOutOf.offer_price_gems = purchasesInfo.gemsPrices[i];
        }
        MenuController.runtime.OpenWindow(MenuController.Window.WinOutOf, !isGameScene, false);
    }

    private int offerIndex(int[] values, int missing)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] >= missing)
                return i;
        }
        return values.Length - 1;
    }

    private int getAmount(BoostInfo.CurrencyType currency)
    {
        return currency == BoostInfo.CurrencyType.Bananas ? GlobalDataKeeper.runtime.bananas : GlobalDataKeeper.runtime.gems;
    }

    private void addAmount(BoostInfo.CurrencyType currency, int delta)
    {
        if (currency == BoostInfo.CurrencyType.Bananas)
            GlobalDataKeeper.runtime.bananas += delta;
        else
            GlobalDataKeeper.runtime.gems += delta;
    }
}

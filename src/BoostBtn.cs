using UnityEngine;

/// <summary>
/// A boost of the pre-level shop (its BaseButton is on the same object, named "boost_N"). A ticked
/// boost is in the selected level's buyedBoosts, which the game reads; the shop takes the price on
/// ticking and gives it back on unticking.
/// </summary>
public class BoostBtn : MonoBehaviour
{
    public UISprite sprite_boost;
    public UISprite sprite_currency;
    public UILabel price;
    public GameObject tick;

    public Boost boostInfo;
    public bool boostBuyed;

    /// <summary>
    /// An empty slot (BoostEmpty) shows the shop's closed sprite and takes no taps.
    /// </summary>
    public void init(Boost boost)
    {
        boostInfo = boost;
        boostBuyed = false;
        tick.SetActive(false);
        sprite_boost.spriteName = boost.getSpriteNameOnShop();

        bool isEmpty = boost.getType() == BoostInfo.Type.EMPTY;
        GetComponent<BaseButton>().enabled = !isEmpty;
        price.gameObject.SetActive(!isEmpty);
        sprite_currency.gameObject.SetActive(!isEmpty);
        price.text = boost.getPrice().ToString();
        sprite_currency.spriteName = boost.getCurrency() == BoostInfo.CurrencyType.Bananas ? "banan" : "price-pearl";
    }

    /// <summary>
    /// The free boost comes ticked and cannot be unticked, so its price is never taken or given
    /// back; the shop knows it by the "free" price text.
    /// </summary>
    public void makeFree()
    {
        if (boostInfo.getType() == BoostInfo.Type.EMPTY)
            return;
        price.text = "free";
        sprite_currency.gameObject.SetActive(false);
        if (!boostBuyed)
            switchTickBuying();
        GetComponent<BaseButton>().enabled = false;
    }

    public void switchTickBuying()
    {
        boostBuyed = !boostBuyed;
        tick.SetActive(boostBuyed);
        if (boostBuyed)
            GlobalDataKeeper.runtime.selectedLevel.buyedBoosts.Add(boostInfo);
        else
            GlobalDataKeeper.runtime.selectedLevel.buyedBoosts.Remove(boostInfo);
    }
}

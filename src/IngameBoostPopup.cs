/*
 * Popup that offers one boost during play, showing its name, price and the player's balance in the
 * boost's currency. init fills it and makes it visible, and the static runtime field points at it
 * only while it is enabled. Buying checks and debits the currency through CommonController, hands
 * the boost to the wheel and hides the popup, while a shortfall opens the out-of-currency window
 * instead.
 */
using UnityEngine;

public class IngameBoostPopup : MonoBehaviour {
	public static IngameBoostPopup runtime;

    public UILabel lbl_gemsCount;
    public UILabel lbl_discription;
    public UILabel lbl_price;

    public UISprite sprite_top_currency;
    public UISprite sprite_currency;

    public UISprite sprite_boost;

    Boost _boost;
    private TouchController _touchController;
    private Wheel _wheel;
    private BoostInfo.CurrencyType _currency;

    /// <summary>
    /// Must run before the popup is shown, since Update and the buy path read the stored boost,
    /// wheel and currency.
    /// </summary>
    public void init(Boost boost, TouchController touchController, string spriteName, Wheel wheel)
	{
        _wheel = wheel;
	    this._boost = boost;
        this._touchController = touchController;
        sprite_boost.spriteName = spriteName;

        lbl_price.text = boost.getPrice().ToString();
        lbl_discription.text = boost.getName();
        _currency = boost.getCurrency();
        refreshLabels();

        gameObject.SetActive(true);
    }

    public void btnAddClick()
    {
        // Opens the bank on the tab matching the boost's currency; any currency other than Bananas
        // selects gems.
        if (_boost.getCurrency() == BoostInfo.CurrencyType.Bananas)
            WinVCBank.bankType = WinVCBank.BankType.bananas;
        else
            WinVCBank.bankType = WinVCBank.BankType.gems;

        MenuController.runtime.OpenWindow(MenuController.Window.WinVCBank);
    }

    public void ClosePopUp()
    {
        OnClick();
    }

    /// <summary>
    /// Plays the button sound first; the popup stays open when funds are short.
    /// </summary>
    private void BuyButtonClicked()
    {
        SoundController.SoundPlay("menu_button");
        if(Singleton<CommonController>.Instance.checkCurrencyAmountForBoost(this._boost))
        {
            Singleton<CommonController>.Instance.debitCurrencyAmountForBoost(this._boost);
            this._wheel.onBuyBoost(this._boost);
            this.gameObject.SetActive(false);
        }
        else
        {
            Singleton<CommonController>.Instance.showWinOutOf(_boost);
        }
    }

    void refreshLabels()
    {
        // Any other currency leaves the sprites and label as they were.
        if (_currency == BoostInfo.CurrencyType.Bananas)
        {
            sprite_currency.spriteName = "banan";
            sprite_currency.transform.localScale = new Vector3(37, 44, 1);
            sprite_top_currency.spriteName = "top_banan";
            lbl_gemsCount.text = GlobalDataKeeper.runtime.bananas.ToString();
            lbl_gemsCount.transform.localScale = new Vector3(28, 28, 1);
        }
        else if (_currency == BoostInfo.CurrencyType.Gems)
        {
            sprite_currency.spriteName = "price-pearl";
            sprite_currency.transform.localScale = new Vector3(40, 40, 1);
            sprite_top_currency.spriteName = "wheel_cash";
            lbl_gemsCount.text = GlobalDataKeeper.runtime.gems.ToString();
            lbl_gemsCount.transform.localScale = new Vector3(32, 32, 1);
        }
        sprite_top_currency.MakePixelPerfect();
    }

    void Update()
    {
        // Refreshed each frame so the balance follows purchases made while the popup is open.
        refreshLabels();
    }

    void OnClick()
    {
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        runtime = null;
    }
    
    private void OnEnable()
    {
        runtime = this;
    }
}

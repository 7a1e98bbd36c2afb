using System;
using UnityEngine;
using com.daltarix.madagascar.flurry;

/// <summary>
/// The offer after running out of shots: buy 8 more for gems (the price of the in-game extra-shots
/// button) and play on, or close and see the result (winWin, already set up as a loss).
/// </summary>
public class WinExtraAmun : ClosableWindow
{
    public UILabel lbl_count;
    public UILabel lbl_price;

    private static BirdController _birdController;
    private static Action _onDone;

    private Boost _boost = new BoostExtraBubbles(BoostInfo.CurrencyType.Gems, 8);

    /// <summary>
    /// Must be called before the window opens; onDone lets the lemur play again after a purchase.
    /// </summary>
    public static void setUp(BirdController birdController, Action onDone)
    {
        _birdController = birdController;
        _onDone = onDone;
    }

    protected override void Start()
    {
        base.Start();
        lbl_count.text = "+" + GameScreenConsts.CountExtraBubble;
        lbl_price.text = _boost.getPrice().ToString();
    }

    /// <summary>
    /// Without the gems the gem offer opens over this window, which stays.
    /// </summary>
    void btnBuyClick(BaseButton btn)
    {
        if (!Singleton<CommonController>.Instance.checkCurrencyAmountForBoost(_boost))
        {
            Singleton<CommonController>.Instance.showWinOutOf(_boost, true);
            return;
        }
        Singleton<FlurryHandler>.Instance.BuyMoreBubble();
        Singleton<CommonController>.Instance.debitCurrencyAmountForBoost(_boost);
        close();

        // The end of the level switched the pause off; the shot counter puts the buttons back.
        pauseButton.setActive(true);
        _birdController.addExtraBubbles(GameScreenConsts.CountExtraBubble);
        if (_onDone != null)
            _onDone();
    }

    protected override void btnCloseClick(BaseButton btn)
    {
        close();
        MenuController.runtime.OpenWindow(MenuController.Window.winWin, false, true);
    }
}

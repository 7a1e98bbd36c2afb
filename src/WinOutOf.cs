/*
 * Runs the popup shown when the player lacks bananas, gems or energy. The static outOfType and
 * offer fields are read in Awake, so callers must set them before opening the window; only the
 * matching panel is switched on. Purchase buttons turn the shown count back into an index into the
 * purchase tables and pass it to the chosen buy callback. Energy is bought with gems through a
 * fly-to-counter animation whose finish callback applies the trade. The static runtime list holds
 * every live instance until it is destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using com.daltarix.madagascar.flurry;
using com.daltarix.madagascar.inapps;

public class WinOutOf : BaseWindow {
	public enum OutOfType {
		bananas,
		gems,
		energy
	}
	/// <summary>
	/// Static, so it is shared by every instance and survives between openings.
	/// </summary>
	public static OutOfType outOfType;

	public static List<WinOutOf> runtime = new List<WinOutOf>();

	public GameObject go_bananas;
	public GameObject go_pearls;
	public GameObject go_energy;

	//energy
	public UILabel lbl_offer_price_energy;
	public UILabel lbl_timer_energy;
	public float offer_price_energy;
	public UILabel lbl_count_energy;

	//bananas
	public UILabel lbl_offer_count_bananas;
	public UILabel lbl_offer_price_bananas;
	public static int offer_count_bananas;
	public static float offer_price_bananas;
	public static Action<int> buyBanannas;

	//Gems
	public UILabel lbl_offer_count_gems;
	public UILabel lbl_offer_price_gems;
	public static int offer_count_gems;
	public static float offer_price_gems;
	public static Action<int> buyGems;
	public UISprite energy_icon;

	private void Awake() {
		if(outOfType == OutOfType.bananas) {
			go_bananas.SetActive(true);
			lbl_offer_count_bananas.text = offer_count_bananas.ToString();
			lbl_offer_price_bananas.text = offer_price_bananas.ToString("F2")+"$";
		}
		else if(outOfType == OutOfType.gems) {
			go_pearls.SetActive(true);
			lbl_offer_count_gems.text = offer_count_gems.ToString();
			lbl_offer_price_gems.text = offer_price_gems.ToString("F2")+"$";
		}
		else if(outOfType == OutOfType.energy) {
			go_energy.SetActive(true);
			// Energy always costs 20 gems, shown with no decimals, whatever value the inspector
			// holds.
			offer_price_energy = 20;
			lbl_offer_price_energy.text = offer_price_energy.ToString("F0");
		}
		runtime.Add(this);
	}

	private void btn_BuyBananasClicked() {
		if(buyBanannas == null) {
			Debug.LogError("NOT CHOOSED PRICE BANANAS");
		}
		else {
			// The count is parsed back from the label text, so that text must stay a plain integer
			// equal to a bananasValues entry.
			int count = int.Parse(lbl_offer_count_bananas.text);
			int rem = -1;
			for(int i=0; i<purchasesInfo.bananasValues.Length; ++i) {
				if(purchasesInfo.bananasValues[i] == count) {
					rem = i;
					break;
				}
			}
			if(rem == -1) {
				Debug.LogError("NOT FOUND INDEX FOR PURCHASE");
			}
			else {
				buyBanannas(rem);
			}
		}
		// The window closes whether or not a purchase was started.
		btnCloseClick(null);
	}

	private void btn_BuyGemsClicked() {
		if(buyGems == null) {
			Debug.LogError("NOT CHOOSED PRICE GEMS");
		}
		else {
			int count = int.Parse(lbl_offer_count_gems.text);
			int rem = -1;
			for(int i=0; i<purchasesInfo.gemsValues.Length; ++i) {
				if(purchasesInfo.gemsValues[i] == count) {
					rem = i;
					break;
				}
			}
			if(rem == -1) {
				Debug.LogError("NOT FOUND INDEX FOR PURCHASE");
			}
			else {
				buyGems(rem);
			}
		}
		btnCloseClick(null);
	}

	void btn_BuyEnergyClicked() {
		// Too few gems opens a second WinOutOf offering the first gem pack. Because outOfType is
		// static, this window's Update also stops refreshing its timer once it is changed to gems.
		if(GlobalDataKeeper.runtime.gems < offer_price_energy){
			outOfType = OutOfType.gems;
			buyGems = OpenIABHandler.buyJewel;
			offer_count_gems = purchasesInfo.gemsValues[0];
			offer_price_gems = purchasesInfo.gemsPrices[0];
			MenuController.runtime.OpenWindow(MenuController.Window.WinOutOf, true, false);
		}
		else {
			// Blocks map input until endEnergyAnimatiuon runs, so nothing else can be pressed
			// while the icon flies.
			WinMap.runtime.touchBlock.SetActive(true);
			Singleton<FlurryHandler>.Instance.BuyEnergy();
			startEnergyAnimation();
		}
	}

	void startEnergyAnimation() {
		float duration = 0.6f;
		// Shrinks the icon to half size while moving it, over the same 0.6 seconds.
		TweenScale tweenScale = TweenScale.Begin(energy_icon.gameObject, duration, energy_icon.transform.localScale/2);
		TweenPosition tweenPos = TweenPosition.Begin(energy_icon.gameObject, duration, WinMap.runtime.lbl_energy.transform.localPosition);
		tweenPos.method = UITweener.Method.EaseIn;

		// Reparenting can change localScale, so the scale is saved and put back so the tween keeps
		// starting from the old size.
		Vector3 savedScale = energy_icon.transform.localScale;
		energy_icon.transform.parent = WinMap.runtime.lbl_energy.transform.parent;
		// Target and start are reset after reparenting so both are in the energy label's local
		// space; the icon stops 50 units left of the label.
		tweenPos.to = WinMap.runtime.lbl_energy.transform.localPosition - new Vector3(50, 0);
		tweenPos.from = energy_icon.transform.localPosition;
		energy_icon.transform.localScale = savedScale;

		// The tween calls this method by name on this object when it ends, so the method name must
		// match this string exactly.
		tweenPos.callWhenFinished = "endEnergyAnimatiuon";
		tweenPos.eventReceiver = gameObject;
	}

	void endEnergyAnimatiuon() {
		Destroy(energy_icon.gameObject);
		// Energy is set to five rather than increased, and the 20-gem cost is taken only now,
		// after the animation.
		GlobalDataKeeper.runtime.energy = 5;
		GlobalDataKeeper.runtime.gems -= (int)offer_price_energy;
		WinMap.runtime.touchBlock.SetActive(false);
        btnCloseClick(null);
	}
	
	void Update() {
		if(outOfType == OutOfType.energy) {
			// Time left equals the recharge interval minus the time since the last gain; hours,
			// minutes and seconds are read from three separate evaluations.
			int minutesLeft = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Minutes;
			int secondLeft = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Seconds;
			int hourLeft = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Hours;
			// With exactly one hour left the minutes field reads 0, so 60 is shown instead:
			// 1:00:00 left displays "+1 in 60:00".
			if(minutesLeft == 0 && secondLeft == 0 && hourLeft!=0){
				minutesLeft = 60;
			}
			lbl_timer_energy.text  = "+1 in "+minutesLeft.ToString("D2") + ":" + secondLeft.ToString("D2");
		}
		lbl_count_energy.text = "You Have\n" + GlobalDataKeeper.runtime.energy.ToString()+"/5";
	}
	
	public void ClosePopUp() {
		btnCloseClick(null);
	}

	void btnCloseClick(BaseButton btn) {
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}

	void OnDestroy() {
		runtime.Remove(this);
	}
}

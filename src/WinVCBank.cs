/*
 * Currency bank window offering four packs of bananas or gems, picked by the static bankType set
 * before it opens. Start loads that currency's pack values from purchasesInfo, adjusts icons and
 * layout for the currency, and fills the offer labels. Each buy button passes an index from 0 to 3
 * to OpenIABHandler; close and Escape pop the window stack and destroy the window.
 */
using UnityEngine;
using System.Collections.Generic;
using com.daltarix.madagascar.inapps;
public class WinVCBank : BaseWindow {
	public static WinVCBank runtime;

	public enum BankType {
		bananas,
		gems
	}
	public static BankType bankType;

	public UISprite cur_price_label;

	public List<UISprite> lines_old_price = new List<UISprite>();
	public List<UISprite> sprite_currencyIcons = new List<UISprite>();

	List<int> curValues;
	public List<UILabel> lbl_offers = new List<UILabel>(); 
	public List<UILabel> lbl_old_offers = new List<UILabel>();
	
	void Awake() {
		runtime = this;
	}
	
	protected override void Start () {
		base.Start ();

		if(bankType == BankType.bananas) {
			sprite_currencyIcons[0].spriteName = "buy_pos1";
			sprite_currencyIcons[1].spriteName = "buy_pos2";
			sprite_currencyIcons[2].spriteName = "buy_pos3-4";
			sprite_currencyIcons[3].spriteName = "buy_pos3-4";
			foreach(var l in lbl_offers) {
				// Banana labels are shrunk and icons shifted relative to the prefab layout, which
				// applies to gems without change.
				l.transform.localScale -= new Vector3(6, 6, 0);
			}
			foreach(var sp in sprite_currencyIcons) {
				sp.transform.localPosition += new Vector3(-5, 15, 0);
			}

			// curValues needs at least as many entries as lbl_offers has labels, and the price
			// table one more entry than lbl_old_offers.
			curValues = new List<int>(purchasesInfo.bananasValues);

			for(var i=0; i<lbl_old_offers.Count; ++i) {
				// Each struck-out figure is the first pack's size times the next pack's price plus
				// 0.01, e.g. 100 and 4.99 give 500.
				lbl_old_offers[i].text = (curValues[0] * (purchasesInfo.bananasPrices[i+1] + 0.01f)).ToString();
			}
			cur_price_label.spriteName = "19-99";
		}
		else if(bankType == BankType.gems) {
			sprite_currencyIcons[0].spriteName = "buy_ppos1";
			sprite_currencyIcons[1].spriteName = "buy_ppos2";
			sprite_currencyIcons[2].spriteName = "buy_ppos-3";
			sprite_currencyIcons[3].spriteName = "buy_ppos-4";
			foreach(var l in lines_old_price) {
				l.transform.localScale -= new Vector3(35, 5, 0);
			}
			curValues = new List<int>(purchasesInfo.gemsValues);
			for(var i=0; i<lbl_old_offers.Count; ++i) {
				lbl_old_offers[i].text = (curValues[0] * (purchasesInfo.gemsPrices[i+1] + 0.01f)).ToString();
			}
			cur_price_label.spriteName = "9-99";
		}

		// Sprite names were changed above, so each icon is resized to its new sprite's native
		// size.
		foreach(var sp in sprite_currencyIcons) {
			sp.MakePixelPerfect();
		}

		for(var i=0; i<lbl_offers.Count; ++i) {
			lbl_offers[i].text = curValues[i].ToString();
		}
	}
	
	/// <summary>
	/// Buttons map in order to offer indexes 0 to 3.
	/// </summary>
	private void buyButton_1() {
		addCurrency(0);
	}
	
	private void buyButton_5() {
		addCurrency(1);
	}
	
	private void buyButton_10() {
		addCurrency(2);
	}
	
	private void buyButton_20() {
		addCurrency(3);
	}

	private void addCurrency(int offerIndex) {
		if(bankType == BankType.bananas) {
			// Indexes outside 0 to 3 are logged and nothing is bought.
			if(offerIndex >= 0 && offerIndex <= 3) {
				OpenIABHandler.buyBanan(offerIndex);
			}
			else {
				Debug.LogError("incorrect bank index");
			}
		}
		else if(bankType == BankType.gems) {
			if(offerIndex >= 0 && offerIndex <= 3) {
				OpenIABHandler.buyJewel(offerIndex);
			}
			else {
				Debug.LogError("incorrect bank index");
			}
		}
	}
	
	public void ClosePopUp() {
		btnCloseClick(null);
	}

	void btnCloseClick(BaseButton btn) {
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform) {
			btnCloseClick(null);
		}
	}

	void OnDestroy() {
		runtime = null;
	}
}

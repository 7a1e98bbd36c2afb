using UnityEngine;

public class WinRateIt : BaseWindow {
	public static WinRateIt runtime;

	/// <summary>
	/// RateItShower holds the level at which the prompt appears; 0 or less disables it. The default
	/// is 10.
	/// </summary>
	public static void tryShow(int curLevel) {
		int iWillOpenAtLevel = PlayerPrefs.GetInt("RateItShower",10);
		if(iWillOpenAtLevel > 0 && iWillOpenAtLevel <= curLevel) {
			MenuController.runtime.OpenWindow(MenuController.Window.WinRateIt, true, false);
		}
	}

	void Awake () {
		runtime = this;
	}
	
	void btnRateItClick(BaseButton btn) {
		var url = "market://details?id=" + GlobalConstants.BundleName;
		AmazonChecker checker = AmazonChecker.getInstance();
		if(checker.isAmazon()) {
			url = "amazon.com/gp/mas/dl/android/"+GlobalConstants.BundleName;
		} else {
			url = "market://details?id=" + GlobalConstants.BundleName;
		}
		Application.OpenURL(url);

		// A rating turns the prompt off permanently.
		PlayerPrefs.SetInt("RateItShower",0);
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}
	void btnCloseClick(BaseButton btn) {
		// Postpones by two packs from the stored level, read with tryShow's default, or from the
		// level to play when that is further: a prompt at level 10 returns at level 22.
		int lastValue = Mathf.Max(PlayerPrefs.GetInt("RateItShower",10), GlobalDataKeeper.runtime.levelToPlay.num);
		int newLvl = 2*OverallConsts.CountLevelsInPack + lastValue;
		PlayerPrefs.SetInt("RateItShower",newLvl);
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform) {
			btnCloseClick(null);
		}
	}
}

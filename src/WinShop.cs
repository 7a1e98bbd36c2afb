/*
 * Pre-level window for the selected level: shows its earned stars and its goal unless the goal is
 * missing or completed, and fills exactly three boost slots from the level's shop boosts. Choosing
 * a boost debits currency at once and choosing it again refunds it; closing refunds every chosen
 * boost except free ones. Play spends one energy, logs the chosen boosts, plays an energy
 * animation with input disabled, then loads the "game" scene, or opens the out-of-energy popup
 * when energy is zero. A tutorial opens after half a second on levels that have one.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using com.daltarix.madagascar.flurry;

public class WinShop : BaseWindow {
	public static WinShop runtime;

	[SerializeField]
	public BaseButton boostInfoBtn;

	public BoostBtn[] boostBtn;

	public List<UISprite> sprites_boostsLocked;

	public List<UILabel> highscoreLabels;

	public UISprite sprite_star1;
	public UISprite sprite_star2;
	public UISprite sprite_star3;

	public BaseButton btnPlay;

	public GameObject go_scoreBoard;

	public GameObject go_Goals;

	public GameObject prefab_energyAnim;
	GameObject _energyAnim;

	bool _disabledNativeBack = false;

	void Awake() {
		runtime = this;

		GoalInfo goal = GlobalDataKeeper.runtime.selectedLevel.staticInfo.goal;
		if(goal.type == GoalInfo.GoalType.None || goal.isCompleted) {
			goal = null;
		}
		if(goal != null) {
			go_Goals.SetActive(true);
			go_Goals.GetComponentInChildren<UILabel>().text = goal.text;
		} else {
			go_Goals.SetActive(false);
		}

	}
			

	protected override void Start() {
		base.Start ();
		// Each star is lit when gainedStars passes its position: 2 stars gives star, star, empty.
		sprite_star1.spriteName = GlobalDataKeeper.runtime.selectedLevel.gainedStars > 0 ? "star" : "empty-star";
		sprite_star2.spriteName = GlobalDataKeeper.runtime.selectedLevel.gainedStars > 1 ? "star" : "empty-star";
		sprite_star3.spriteName = GlobalDataKeeper.runtime.selectedLevel.gainedStars > 2 ? "star" : "empty-star";

		btnPlay.setSprite("play-empty");

		var usableBoosts = GlobalDataKeeper.runtime.selectedLevel.staticInfo.levelShopBoosts;

		// Slots beyond the level's boost list get a BoostEmpty, so boostBtn needs at least three
		// entries.
		for(var i=0; i<3; ++i) {
			Boost bst;
			if(i>=usableBoosts.Count) {
				bst = new BoostEmpty();
			}
			else {
				bst = usableBoosts[i];
			}
			boostBtn[i].init(bst);
		}

		// With no boosts the info button is disabled and greyed out.
		if(usableBoosts.Count == 0) {
			boostInfoBtn.collider.enabled = false;
			boostInfoBtn.sprite.color = new Color(0.62f, 0.62f, 0.62f, 1);
		}

		var freeNum = -1;

		// Levels 7, 9 and 11 make boost slot 0, 1 and 2 free; every other level has no free slot.
		if(GlobalDataKeeper.runtime.selectedLevel.num == 7) {
			freeNum = 0;
		}
		if(GlobalDataKeeper.runtime.selectedLevel.num == 9) {
			freeNum = 1;
		}
		if(GlobalDataKeeper.runtime.selectedLevel.num == 11) {
			freeNum = 2;
		}

		if(freeNum != -1) {
			boostBtn[freeNum].makeFree();
		}
		StartCoroutine(openTutorialDelayed());
	}

	IEnumerator openTutorialDelayed() {
		if(!LastTutorial.haveOnLevel(GlobalDataKeeper.runtime.selectedLevel.num)) {
			yield break;
		}
		// Input is blocked during the half-second wait so the shop cannot be used before the
		// tutorial opens.
		WinMap.runtime.touchBlock.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		WinMap.runtime.touchBlock.SetActive(false);
		LastTutorial.curStep = 0;
		MenuController.runtime.OpenWindow(MenuController.Window.WinTutorial, true, false);
	}
	
	void btnPlayClick(BaseButton btn) {
		if(GlobalDataKeeper.runtime.energy>0) {
			for(int i=0; i<boostBtn.Length; ++i) {
				if(boostBtn[i].boostBuyed) {
					Singleton<FlurryHandler>.Instance.BuyBoost(boostBtn[i].boostInfo.getType(), "LevelMenu");
				}
			}
			// Energy is spent before the animation, and Escape is disabled by startGameDelayed so
			// the window cannot be closed afterwards.
			GlobalDataKeeper.runtime.energy--;
			GlobalDataKeeper.fromLevel = true;
			StartCoroutine(startGameDelayed());
		}
		else {
			WinOutOf.outOfType = WinOutOf.OutOfType.energy;
			MenuController.runtime.OpenWindow(MenuController.Window.WinOutOf, true, false);
		}
	}

	IEnumerator startGameDelayed() {
		_disabledNativeBack = true;
		// Touch and mouse stay off until the energy animation finishes, then are restored before
		// the game scene loads.
		UICamera.mainCamera.GetComponent<UICamera>().useTouch = false;
		UICamera.mainCamera.GetComponent<UICamera>().useMouse = false;
		_energyAnim = Instantiate(prefab_energyAnim) as GameObject;
		_energyAnim.transform.parent = transform.FindChild("root");
		_energyAnim.transform.localScale = new Vector3(1.17f, 1.17f, 1);
		_energyAnim.transform.localPosition = _energyAnim.transform.position + new Vector3(0, -69, 0);
		_energyAnim.animation.Play();
		// Yields each frame until the animation ends.
		while(_energyAnim.animation.isPlaying) {
			yield return true;
		}
		UICamera.mainCamera.GetComponent<UICamera>().useTouch = true;
		UICamera.mainCamera.GetComponent<UICamera>().useMouse = true;
		UIRootScale.isPopUp = false;
		GlobalDataKeeper.runtime.loadLevel("game", true);
	}

	void btnCloseClick(BaseButton btn) {
		clearBuyedBoost();
		Destroy(gameObject);
		MenuController.runtime.openedWindows.Pop();
	}
				
	void boostClick(BaseButton btn) {
		var b = btn.GetComponent<BoostBtn>();
		var info = b.boostInfo;

		// A chosen boost is refunded when clicked again; an unchosen one is bought only if
		// currency suffices, otherwise the out-of-currency popup opens.
		if(b.boostBuyed) {
			b.switchTickBuying();
			Singleton<CommonController>.Instance.returningCurrencyAmountForBoost(info);
		}
		else {
			if(Singleton<CommonController>.Instance.checkCurrencyAmountForBoost(info)) {
				b.switchTickBuying();
				Singleton<CommonController>.Instance.debitCurrencyAmountForBoost(info);
			}
			else {
				Singleton<CommonController>.Instance.showWinOutOf(info, false);
			}
		}
	}

	void btnCloseGoalsClick() {
		go_Goals.SetActive(false);
	}

	void btnInfoClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.WinBoostInfo, true, false);
	}

	void OpenGoalsList() {
		if(WinGoals.runtime == null) {
			WinGoals.mode = WinGoals.VisualMode.GoalsList;
			MenuController.runtime.OpenWindow(MenuController.Window.WinGoals, true, false);
		}
	}

	void Update() {
		if(	Input.GetKeyDown(KeyCode.Escape) 
			&& MenuController.runtime.openedWindows.Peek() == transform
			&& !_disabledNativeBack) {
			btnCloseClick(null);
		}
	}

	void OnDestroy() {
		runtime = null;
	}

	private void clearBuyedBoost() {
		for(int i=0; i<boostBtn.Length; ++i) {
			if(boostBtn[i].boostBuyed) {
				boostBtn[i].switchTickBuying();
				
				// Free boosts are recognised by their price label text, so that text must read
				// exactly "free" for no refund to be made.
				if(boostBtn[i].price.text != "free") {
					Singleton<CommonController>.Instance.returningCurrencyAmountForBoost(boostBtn[i].boostInfo);
				}
			}
		}
	}
}

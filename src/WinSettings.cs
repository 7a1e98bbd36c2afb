/*
 * Settings window that toggles sound and alerts in GlobalDataKeeper, swapping each button's sprite
 * names to match, and logs the player in or out of Facebook. Every frame Update keeps the Facebook
 * button sprite in step with the sign-in state, since that state can change while the window is
 * open. Back, close and Escape while this window is on top of the stack all pop it and destroy it.
 */
using UnityEngine;

public class WinSettings : BaseWindow {

	bool alertsOff;
	public BaseButton btnSound;
	public BaseButton btnAlert;

	public BaseButton btnFb;

	protected override void Start() {
		base.Start();
		// In the "interface" scene the collider is stretched to the whole screen so the window
		// covers everything behind it.
		if(Application.loadedLevelName == "interface") {
			var boxCollider = GetComponent<BoxCollider>();
			boxCollider.size = new Vector3(Screen.width, Screen.height, 1);
		}
		// Sprites are set up in their "on" form, so only settings that are off need switching at
		// start.
		if(!GlobalDataKeeper.runtime.isSoundOn) {
			switchBtnSprite(btnSound, false);
		}
		if(!GlobalDataKeeper.runtime.isAlertOn) {
			switchBtnSprite(btnAlert, false);
		}

		if(GlobalDataKeeper.runtime.isSignedIn) {
			btnFb.pressedSpriteName = "settings_facebook-out";
			btnFb.disabledSpriteName = "settings_facebook-out";
			btnFb.enabledSpriteName = "settings_facebook-out";
		}
		else {
			btnFb.pressedSpriteName = "settings_facebook";
			btnFb.disabledSpriteName = "settings_facebook";
			btnFb.enabledSpriteName = "settings_facebook";
		}
		btnFb.ApplySprite();
	}

	void btnAlertClick(BaseButton btn) {
		GlobalDataKeeper.runtime.isAlertOn = !GlobalDataKeeper.runtime.isAlertOn;
		switchBtnSprite(btnAlert, GlobalDataKeeper.runtime.isAlertOn);
		btn.ApplySprite();
	}

	void btnSoundClick(BaseButton btn) {
		GlobalDataKeeper.runtime.isSoundOn = !GlobalDataKeeper.runtime.isSoundOn;
		// Music always follows the sound setting; there is no separate music toggle.
		GlobalDataKeeper.runtime.isMusicOn = GlobalDataKeeper.runtime.isSoundOn;
		switchBtnSprite(btnSound, GlobalDataKeeper.runtime.isSoundOn);
		btn.ApplySprite();
	}

	/// <summary>
	/// Derives the new sprite by replacing text in the current enabled sprite name, so names must
	/// hold "on" or "off". Every "on" in the name is replaced, e.g. "sound_on" becomes "sound_off".
	/// The old name becomes the disabled sprite.
	/// </summary>
	void switchBtnSprite(BaseButton btn, bool isOn) {
		if(isOn) {
			btn.disabledSpriteName = btn.enabledSpriteName;
			var newSpr = btn.enabledSpriteName.Replace("off","on");
			btn.pressedSpriteName = newSpr;
			btn.enabledSpriteName = newSpr;
		}
		else {
			btn.disabledSpriteName = btn.enabledSpriteName;
			var newSpr = btn.enabledSpriteName.Replace("on","off");
			btn.pressedSpriteName = newSpr;
			btn.enabledSpriteName = newSpr;
		}
		btn.ApplySprite();
	}

	void btnBackClick(BaseButton btn) {
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}

	void btnCloseClick(BaseButton btn) {
		MenuController.runtime.openedWindows.Pop();
		Destroy(gameObject);
	}

	void btnFbClick(BaseButton btn) {
		if(!GlobalDataKeeper.runtime.isSignedIn) {
			Singleton<FacebookHandler>.Instance.tryLogin();
		}
		else {
			Singleton<FacebookHandler>.Instance.tryLogout();
		}
	}

    void btnHelpClick(BaseButton btn)
    {
        Debug.Log("btnHelpClick");
        MenuController.runtime.OpenWindow(MenuController.Window.WinBoostInfo, true, false);   
    }

	void Update() {
		// Only fires when sprite and state disagree, so sprites are reassigned once per change,
		// not every frame.
		if(GlobalDataKeeper.runtime.isSignedIn 
			&& btnFb.pressedSpriteName =="settings_facebook") {
			btnFb.pressedSpriteName = "settings_facebook-out";
			btnFb.disabledSpriteName = "settings_facebook-out";
			btnFb.enabledSpriteName = "settings_facebook-out";
			btnFb.ApplySprite();
		}
		if(!GlobalDataKeeper.runtime.isSignedIn
			&& btnFb.pressedSpriteName =="settings_facebook-out") {
			btnFb.pressedSpriteName = "settings_facebook";
			btnFb.disabledSpriteName = "settings_facebook";
			btnFb.enabledSpriteName = "settings_facebook";
			btnFb.ApplySprite();
		}
		if(Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform) {
			btnBackClick(null);
		}
	}
}

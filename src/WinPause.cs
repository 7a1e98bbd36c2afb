/*
 * Pause window for a level: a shared goals plate is shown while it exists and hidden when it is
 * destroyed. Replay and level-select open WinBubbling and reload the "interface" scene; Escape
 * resumes only while this window is on top of the window stack.
 */
using UnityEngine;

public class WinPause : BaseWindow {
	public static GameObject goalsPlate;

	void Awake() {
		if(goalsPlate != null) {
			goalsPlate.SetActive(true);
		}
	}

	void OnDestroy() {
		if(goalsPlate != null) {
			goalsPlate.SetActive(false);
		}
	}

	void btnCloseClick(BaseButton btn) {
		Destroy(gameObject);
		MenuController.runtime.openedWindows.Pop();
	}

	void btnReplayClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.WinBubbling, true);
		// Hidden rather than destroyed, and fromRestart is set before the scene load so the loaded
		// scene can tell a replay apart.
		gameObject.SetActive(false);
		GlobalDataKeeper.fromRestart = true;
		GlobalDataKeeper.runtime.loadLevel("interface", showPanel: false);
	}

	void btnResumeClick(BaseButton btn) {
		Destroy(gameObject);
		MenuController.runtime.openedWindows.Pop();
	}

	void btnSelectClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.WinBubbling, true);
		GlobalDataKeeper.runtime.loadLevel("interface", showPanel: false);
	}

	void btnSettingsClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.winSettings, true);
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform) {
			btnResumeClick(null);
		}
	}
}

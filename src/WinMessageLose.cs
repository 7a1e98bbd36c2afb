/*
 * Shows why the level was lost, picked by the static curReason that callers set before opening. OK
 * then opens the win window.
 */
using UnityEngine;

public class WinMessageLose : BaseWindow {
	public UILabel labelMessage;
	public enum reason {
		doom,
		sludge
	}
	public static reason curReason = reason.doom;

	protected override void Start() {
		base.Start();
		// With no label assigned, the first child label is used; if none exists the window
		// destroys itself.
		if(labelMessage == null) {
			labelMessage = GetComponentInChildren<UILabel>();
			if(labelMessage == null) {
				Debug.LogError(@"labelMessage not found in Children objects");
				Destroy(gameObject);
				return;
				}
			}
		labelMessage.text = curReason == reason.doom
			?
				"You hit\na doom bubble"
			:
				"A baby bubble\n got sludged!"
			;
		}

	void btnOkClick(BaseButton btn) {
		MenuController.runtime.OpenWindow(MenuController.Window.winWin, false, true);
		}
	}

/// <summary>
/// Native dialog modes.
/// </summary>

namespace NativeDialogModes
{
	/// <summary>
	/// Chooses between a web view dialog and a fast app switch share dialog.
	/// </summary>
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}

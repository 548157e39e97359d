using UnityEngine;

/// <summary>
/// Shows the service dialogs in the scene's kWindowDialog and carries out the button pressed.
/// The texts come from the language service data: windows/dialog/&lt;dialog id&gt;/title, message,
/// yes and no.
/// </summary>
public class kWindowDialogManager : kAsset {
	public const string DIALOG_OPEN_RELATED = "openRelated";
	public const string DIALOG_UNKNOWN_ERROR_CONTACT = "unknownErrorContact";

	/// <summary>The dialog window; a kWindowDialog below this object when not set.</summary>
	public kWindowDialog windowDialog;

	protected RelatedStruct pendingRelated;

	public virtual void Awake() {
		if (windowDialog == null) {
			Component[] dialogs = GetComponentsInChildren(typeof(kWindowDialog), true);
			if (dialogs.Length > 0) windowDialog = (kWindowDialog)dialogs[0];
		}
	}

	/// <summary>
	/// Asks whether to open the related scene; Yes raises DoExecuteRelated.
	/// </summary>
	public virtual void ShowOpenRelatedDialog(RelatedStruct related, string startButton) {
		pendingRelated = related;
		ShowDialog(DIALOG_OPEN_RELATED, true);
	}

	/// <summary>
	/// Tells that an unknown error happened and gives the contact address (the email link of the
	/// service data in place of %EMAILLINK%); its one button closes it.
	/// </summary>
	public virtual void ShowUnknownErrorContactDialog() {
		ShowDialog(DIALOG_UNKNOWN_ERROR_CONTACT, false);
	}

	public virtual void ProcessButtonPress(kWindowDialog dialog, int button) {
		switch (dialog.windowId) {
			case DIALOG_OPEN_RELATED:
				if (button == kConstants.WDIALOG_YESBUTTON) k.events.DoExecuteRelated(pendingRelated);
				// The menu item that opened the link is switched off again (EventGUI).
				k.events.DoCustomEvent("OnOpenRelatedDialogClosed", new object[] { pendingRelated.id });
				break;
		}
		dialog.Hide(true, true);
	}

	protected virtual void ShowDialog(string dialogId, bool withNoButton) {
		string message = GetText(dialogId, "message");
		if (message.IndexOf(kConstants.HELP_REPLACE_EMAILLINK) > -1 && kJson.JsonContainsKey(kData.service, "links/email"))
			message = message.Replace(kConstants.HELP_REPLACE_EMAILLINK, kJson.JsonToString(kData.service["links"]["email"]));

		windowDialog.windowId = dialogId;
		windowDialog.UpdateText(GetText(dialogId, "title"), message, GetText(dialogId, "yes"), withNoButton ? GetText(dialogId, "no") : string.Empty, string.Empty);
		windowDialog.UpdateDialogSize();
		windowDialog.ShowDialog();
	}

	protected virtual string GetText(string dialogId, string key) {
		string path = "windows/dialog/" + dialogId + "/" + key;
		if (kData.language != null && kJson.JsonContainsKey(kData.language.service, path))
			return kJson.JsonToString(kJson.JsonGetData(kData.language.service, path));
		return kConstants.STRING_TRIPLE_DOTS;
	}
}

/*
 * Runs a coroutine that checks for internet every three seconds while the player is signed in and
 * playing online. When the connection is lost, a loading panel shows a connecting message and the
 * check repeats every 2.5 seconds. After four failed waits, the loading panel closes and a message
 * panel opens; confirming it unsubscribes the handler, sets SceneControl.fromLevel and loads the
 * Title scene. While that message is open, messagePanelEnabled suppresses further checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// This class is to help with reveting back to the title screen when some has lost
// there network connection in the midst of multiplayer.
public class ConnectionUtility : MonoBehaviour {

	#region UI Elements
	// panel
	[SerializeField]
	private GenericMessagePanel m_messagePanel;
	[SerializeField]
	private LoadingOverlayPanel m_loadingPanel;
    #endregion

    private bool messagePanelEnabled;

    void Start() {
        StartCoroutine("CheckConnection");
    }

    private IEnumerator CheckConnection() {
        while (true) {
            if (AchievementManager.isSignedIn() && MultiplayerMode.m_isPlayingOnline) {
                // timeElapsed grows by 25 per 2.5-second wait, so it reaches 100 after four waits,
                // about ten seconds in all.
                int timeElapsed = 0;
                bool hasInternet = Utilities.CheckForInternet();
                // This is set only when the current pass saw the connection drop, so the close
                // below only touches a loading panel that this pass opened.
                bool hasDisconnect = false;
                if (!messagePanelEnabled) {
                    if (!hasInternet) {
                        m_loadingPanel.ShowMessage(Localization.Localize("title_label_connecting"));
                        hasDisconnect = true;
                    }
                    while (!hasInternet) {
                        hasInternet = Utilities.CheckForInternet();
                        timeElapsed += 25;
                        yield return new WaitForSeconds(2.5f);
                        // Breaking out leaves hasInternet false, so the close check below is
                        // skipped and the outer loop goes back to three-second polling with the
                        // message panel showing.
                        if (timeElapsed == 100) {
                            m_loadingPanel.Close();
                            ShowMessage(Localization.Localize("title_label_networkConnection"), Localization.Localize("title_label_promptNoNetworkConnection"));
                            break;
                        }
                    }
                    if (hasInternet == true && m_loadingPanel.m_isOpen && hasDisconnect) {
                        m_loadingPanel.Close();
                    }
                }
            }
            yield return new WaitForSeconds(3f);
        }
    }

    private void ShowMessage(string p_title, string p_message) {
        // The handler is subscribed only if the panel accepted the message. If it refuses,
        // messagePanelEnabled stays false and checking carries on.
        if (m_messagePanel.ShowMessage(p_title, p_message, "title_button_continue")) {
            messagePanelEnabled = true;
            m_messagePanel.OnConfirmEvent += OnMessageConfirmEvent;
        }
    }

    private void OnMessageConfirmEvent() {
        // Unsubscribing first stops handlers from piling up if the prompt is shown again later.
        m_messagePanel.OnConfirmEvent -= OnMessageConfirmEvent;
        messagePanelEnabled = false;
        SceneControl.fromLevel = true;
        Application.LoadLevel("Title");
    }
}

/*
 * On Awake, this asks Android's UiModeManager for the current UI mode through JNI. Only on a
 * television device does it apply the configured local position and scale to this object.
 */
using UnityEngine;

public class MoveUITVVersion : MonoBehaviour {
  public bool changePosition = false;

    public bool changeSize = false; // Change Size on android TV specific UI (This is specific to TV Items)

    public Vector3 newPosition = Vector3.zero;
    public Vector3 newSize = Vector3.zero; // New Size destination
    // Use this for initialization
    void Awake()
    {
        checkIfTV();
    }

    void checkIfTV()
    {
        // Reaches the current activity through UnityPlayer, gets the UI_MODE_SERVICE system
        // service, and compares getCurrentModeType with Configuration.UI_MODE_TYPE_TELEVISION.
        // These Java calls only work in an Android player.
        AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activityObj = androidClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
        AndroidJavaObject serviceField = context.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");

        AndroidJavaObject uiModeManager = activityObj.Call<AndroidJavaObject>("getSystemService", serviceField);

        int uiType = uiModeManager.Call<int>("getCurrentModeType");

        AndroidJavaClass configuration = new AndroidJavaClass("android.content.res.Configuration");
        int uiTypeTelevision = configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

        if (uiTypeTelevision == uiType)
        {
            // This is a TV device
            updateUI();
        }
        else
        {
            Debug.Log("This is NOT an AndroidTV device");
        }
    }

    void updateUI()
    {
        // Each change is opt-in, and the values are copied component by component.
        if (changePosition)
        {
            transform.localPosition = new Vector3(newPosition.x, newPosition.y, newPosition.z);
        }
        if (changeSize)
        {
            transform.localScale = new Vector3(newSize.x, newSize.y, newSize.z);
        }
    }
}

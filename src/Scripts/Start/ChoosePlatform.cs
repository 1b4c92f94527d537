/*
 * On Start, loads the "OBBDownloader" scene when tryDownloadOBB is set and "TitleAndroid"
 * otherwise.
 */
using UnityEngine;

public class ChoosePlatform:MonoBehaviour
{
    public bool tryDownloadOBB;
    void Start()
    {
        if (tryDownloadOBB)
            Application.LoadLevel("OBBDownloader");
        else
            Application.LoadLevel("TitleAndroid");
    }
}

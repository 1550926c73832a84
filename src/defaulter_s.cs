/*
 * Fills in default settings that are missing, applies the stored resolution and music volume at
 * startup, and draws a credits label. PlayerPrefs keeps every setting as a string, so each one is
 * parsed as a float before use. Pressing K ten times in one session clears all saved preferences.
 */
using UnityEngine;
[System.Serializable]
public class defaulter_s : MonoBehaviour
{
    public GUIStyle font;
    private int del_save;
    public virtual void Start()
    {
        if (PlayerPrefs.GetString("music") == string.Empty)
        {
            PlayerPrefs.SetString("music", "1");
        }
        if (PlayerPrefs.GetString("sound") == string.Empty)
        {
            PlayerPrefs.SetString("sound", "0.7");
        }
        if (PlayerPrefs.GetString("mouse") == string.Empty)
        {
            PlayerPrefs.SetString("mouse", "0.5");
        }
        if (PlayerPrefs.GetString("resolution") == string.Empty)
        {
            PlayerPrefs.SetString("resolution", "0.5");
        }
        // The resolution setting is a fraction from 0 to 1. It is turned into a preset index by
        // taking tenths and rounding up: the default 0.5 gives 5, which is 1280x720 fullscreen. An
        // index outside 0 to 10 matches no branch and leaves the resolution unchanged.
        int res = (int)Mathf.Ceil(UnityScript.Lang.UnityBuiltins.parseFloat(PlayerPrefs.GetString("resolution")) * 10);
        if (res == 0)
        {
            Screen.SetResolution(640, 480, true);
        }
        if (res == 1)
        {
            Screen.SetResolution(720, 480, true);
        }
        if (res == 2)
        {
            Screen.SetResolution(800, 600, true);
        }
        if (res == 3)
        {
            Screen.SetResolution(1024, 768, true);
        }
        if (res == 4)
        {
            Screen.SetResolution(1152, 864, true);
        }
        if (res == 5)
        {
            Screen.SetResolution(1280, 720, true);
        }
        if (res == 6)
        {
            Screen.SetResolution(1280, 768, true);
        }
        if (res == 7)
        {
            Screen.SetResolution(1280, 800, true);
        }
        if (res == 8)
        {
            Screen.SetResolution(1360, 768, true);
        }
        if (res == 9)
        {
            Screen.SetResolution(1366, 768, true);
        }
        if (res == 10)
        {
            Screen.SetResolution(1600, 900, true);
        }
        // The music setting doubles as the volume of this source and defaults to 1.
        audio.Play();
        audio.volume = UnityScript.Lang.UnityBuiltins.parseFloat(PlayerPrefs.GetString("music"));
    }
    public virtual void Update()
    {
        if (Input.GetKeyDown("k"))
        {
            del_save++;
            // Only the exact tenth press clears the preferences. Later presses keep counting and
            // do nothing more.
            if (del_save == 10)
            {
                PlayerPrefs.DeleteAll();
            }
        }
    }
    public virtual void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "MUSIC BY: Demo Artist; Sample Band (R.I.P 2010); Test Composer ", font);
    }
}

/*
 * Shows a draggable volume slider whose knob position becomes a 0..1 fraction in value, labelled
 * with that fraction on a 0 to 10 scale. Start places a 300-pixel track at 30% of the screen
 * height and sets the knob from the "sound" PlayerPrefs entry. Update drags the knob by touch or,
 * on Windows, by mouse, and turns its position back into value. OnGUI draws the track, knob and
 * "Sound Volume: " label.
 */
using UnityEngine;

[System.Serializable]
public class sound_slider_s : MonoBehaviour
{
    public Texture2D slider_image = null;
    public Texture2D slider_back_image = null;

    [HideInInspector]
    public float touch_x = 0;
    [HideInInspector]
    public float touch_y = 0;

    [HideInInspector]
    public float width = 0;
    [HideInInspector]
    public float height = 0;
    [HideInInspector]
    public float mask_width = 0;
    [HideInInspector]
    public float mask_height = 0;

    [HideInInspector]
    public float x = 0;
    [HideInInspector]
    public float min_x = 0;
    [HideInInspector]
    public float max_x = 0;
    [HideInInspector]
    public float y = 0;
    [HideInInspector]
    public float mask_x = 0;
    [HideInInspector]
    public float mask_y = 0;

    public float value = 0;

    private int me_enabled = 0;

    public GUIStyle font;

    public virtual void Start()
    {
        width = 30;
        height = 60;
        // The track is 300 pixels wide around the centre; with a 1280-wide screen it runs from 490
        // to 790, and Screen.width / 2 drops the half pixel on odd widths.
        min_x = Screen.width / 2 - 150;
        max_x = Screen.width / 2 + 150;
        x = Mathf.Ceil(min_x + ((max_x - min_x) / 2));
        y = Screen.height*0.3f;
        mask_width = width;
        mask_height = height;
        mask_x = x;
        mask_y = y;
        if (mask_width != width)
        {
            float difference = mask_width - width;
            mask_x -= difference / 2;
        }

        if (mask_height != height)
        {
            float difference = mask_height - height;
            mask_y -= difference / 2;
        }

        // An empty string means the key is missing, so a default of 0.7 is written before parsing.
        if (PlayerPrefs.GetString("sound") == string.Empty)
            PlayerPrefs.SetString("sound", "0.7");

        // With that default the knob's left edge lands at 490 + (790 - 30 - 490) * 0.7 = 679.
        x = min_x + (max_x - width - min_x) * (float.Parse
                        (PlayerPrefs.GetString("sound")));
    }

    public virtual void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {              
            touch_x = Input.GetTouch(i).position.x;
            touch_y = Screen.height - Input.GetTouch(i).position.y;
            // The hit strip reaches width past max_x so the knob can still be grabbed at its right
            // end; touch y is first flipped into GUI coordinates.
            if (touch_x > min_x && touch_x < max_x + width
                && touch_y > mask_y
                    && touch_y <
                    mask_y + mask_height)
            {
                // Only a Moved touch shifts the knob, centring it on the finger and clamping it
                // between min_x and max_x - width.
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    x = touch_x - width / 2;

                    if (x < min_x)
                        x = min_x;
                    if (x > max_x - width)
                        x = max_x - width;
                }
            }
        }

        // On the Windows editor and player, a press on the knob row starts a drag that follows the
        // cursor until the button is released.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (Input.mousePosition.x > min_x && Input.mousePosition.x < max_x + width && (Screen.height - Input.mousePosition.y) > y
            && (Screen.height - Input.mousePosition.y) < y + height
            && Input.GetMouseButtonDown(0))
                me_enabled = 1;

            if (me_enabled == 1)
            {
                x = Input.mousePosition.x - width / 2;

                if (x < min_x)
                    x = min_x;
                if (x > max_x - width)
                    x = max_x - width;
            }

            if (Input.GetMouseButtonUp(0))
                me_enabled = 0;
        }

        // The 0..1 fraction is rounded to two decimals by formatting; "#.##" prints zero as an
        // empty string, so that case is set to "0" before parsing.
        string text = ((x - min_x) / (max_x - width - min_x)).ToString("#.##");
        
        if (text == string.Empty)
            text = "0";

        value = float.Parse(text);
    }

    public virtual void OnGUI()
    {
        GUI.DrawTexture
            (new Rect(min_x, y + height/4, max_x - min_x, 30), slider_back_image);

        GUI.DrawTexture
            (new Rect(x, y, width, height), slider_image);

        // The label rounds value times ten upward, so 0.7 shows 7, 0.71 shows 8 and 0 shows 0.
        GUI.Label(new Rect(min_x, y - height / 2,
                            max_x - min_x, 50), "Sound Volume: " + Mathf.Ceil(value * 10), font);
    }
}

/*
 * Draws a horizontal slider knob that the player drags by touch or, on Windows, with the mouse,
 * and maps its position to one of eleven screen resolution labels. Start lays out the track around
 * the screen centre and places the knob from the fraction stored under the "resolution" key in
 * PlayerPrefs. Update moves and clamps the knob, turns its position into a rounded fraction in
 * value and picks the label from it. OnGUI then draws the track, knob and label from those same
 * fields each frame.
 */
using UnityEngine;

[System.Serializable]
public class resolution_slider_s : MonoBehaviour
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

    private string res;
    
    public virtual void Start()
    {
        // The knob is 30 pixels wide and 60 tall; these sizes also set the hit zone and the
        // track's usable length.
        width = 30;
        height = 60;
        // The track spans 300 pixels centred on the screen, so a 1280-wide screen gives min_x 490
        // and max_x 790; Screen.width / 2 is integer division, so odd widths round down.
        min_x = Screen.width / 2 - 150;
        max_x = Screen.width / 2 + 150;
        x = Mathf.Ceil(min_x + ((max_x - min_x) / 2));
        y = Screen.height * 0.6f;
        // The touch hit zone uses the mask rectangle, which here takes the knob's size and
        // position.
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

        // A missing key reads back as an empty string, so the default fraction 0.5 is stored
        // before the value is parsed.
        if (PlayerPrefs.GetString("resolution") == string.Empty)
            PlayerPrefs.SetString("resolution", "0.5");

        // The knob's left edge travels from min_x to max_x - width, so the stored fraction scales
        // that span: 490 + (790 - 30 - 490) * 0.5 = 625.
        x = min_x + (max_x - width - min_x) * (float.Parse
                        (PlayerPrefs.GetString("resolution")));
    }
    
    public virtual void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch_x = Input.GetTouch(i).position.x;
            // Touch y counts up from the bottom while GUI y counts down from the top, so it is
            // flipped against Screen.height.
            touch_y = Screen.height - Input.GetTouch(i).position.y;
            if (touch_x > min_x && touch_x < max_x + width
                && touch_y > mask_y
                    && touch_y <
                    mask_y + mask_height)
            {
                // Only a moving finger repositions the knob, centring it on the touch and clamping
                // it to the track, so a tap alone leaves it where it was.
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

        // A press on the knob's row starts a mouse drag, the knob then follows the cursor even
        // outside that row, and releasing the button ends it.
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

        // The position becomes a 0..1 fraction with up to two decimals; "#.##" prints zero as an
        // empty string, which is replaced by "0" so parsing works.
        string text = ((x - min_x) / (max_x - width - min_x)).ToString("#.##");

        if (text == string.Empty)
            text = "0";

        value = float.Parse(text);
        // Scaling by ten and rounding up gives a step from 0 to 10: 0.34 becomes 3.4 and then 4,
        // selecting "1152 x 864", and only exactly 0 gives step 0.
        float step = Mathf.Ceil(float.Parse(text) * 10);

        if (step == 0) res = "640 x 480";
        if (step == 1) res = "720 x 480";
        if (step == 2) res = "800 x 600"; 
        if (step == 3) res = "1024 x 768";
        if (step == 4) res = "1152 x 864";
        if (step == 5) res = "1280 x 720";
        if (step == 6) res = "1280 x 768"; 
        if (step == 7) res = "1280 x 800"; 
        if (step == 8) res = "1360 x 768";
        if (step == 9) res = "1366 x 768";
        if (step == 10) res = "1600 x 900";
    }

    
    public virtual void OnGUI()
    {
        // The 30-pixel track starts a quarter of the knob height below y, centring it behind the
        // 60-pixel knob, and the label sits half a knob height above.
        GUI.DrawTexture
            (new Rect(min_x, y + height / 4, max_x - min_x, 30), slider_back_image);

        GUI.DrawTexture
            (new Rect(x, y, width, height), slider_image);

        GUI.Label(new Rect(min_x, y - height / 2,
                            max_x - min_x, 50), "Resolution: " + res, font);
    }
}

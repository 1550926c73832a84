/*
 * Provides a draggable horizontal slider whose knob position is read back as a 0..1 fraction in
 * value, seeded from the "sens_value" PlayerPrefs entry. Start sizes the track to two thirds of
 * the screen width and places the knob. Update moves the knob by touch or, only inside the Windows
 * editor, by mouse drag, then recomputes value. OnGUI draws the track and knob from the shared
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class slider_s : MonoBehaviour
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

    public virtual void Start()
    {
        width = 30;
        height = 60;
        // The track runs from a third of the screen width left of centre to a third right of it; a
        // 1200-wide screen gives 200 to 1000, leaving 770 pixels of knob travel.
        min_x = Screen.width / 2 - Screen.width / 3;
        max_x = Screen.width / 2 + Screen.width / 3;
        x = Mathf.Ceil(min_x + ((max_x - min_x) / 2));
        y = Screen.height * 0.45f;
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
        
        // An absent key reads as an empty string, so 0.5 is stored first to give float.Parse a
        // number.
        if (PlayerPrefs.GetString("sens_value") == string.Empty) PlayerPrefs.SetString("sens_value", "0.5");
        // The fraction scales the knob's travel: 200 + (1000 - 30 - 200) * 0.5 = 585 on that
        // 1200-wide screen.
        x = min_x + (max_x - width - min_x) * (float.Parse
                        (PlayerPrefs.GetString("sens_value")));
    }
    
    public virtual void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            touch_x = Input.GetTouch(i).position.x;
            touch_y = Screen.height - Input.GetTouch(i).position.y;
            // A touch counts when it lies between min_x and max_x + width and within the knob's
            // height, after flipping its y into GUI coordinates.
            if (touch_x > min_x && touch_x < max_x + width
                && touch_y > mask_y
                    && touch_y <
                    mask_y + mask_height)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    // Centring the knob on the finger and clamping keeps its left edge between
                    // min_x and max_x - width.
                    x = touch_x - width / 2;

                    if (x < min_x)
                        x = min_x;
                    if (x > max_x - width)
                        x = max_x - width;
                }
            }
        }

        // Mouse dragging is checked only in the Windows editor; the drag stays active from a press
        // on the knob row until the button is released.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.mousePosition.x > min_x && Input.mousePosition.x < max_x+width && ((Screen.height - Input.mousePosition.y) > y
            && (Screen.height - Input.mousePosition.y) < y + height 
            && Input.GetMouseButtonDown(0)))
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

        // A centred knob formats as ".5", which parses back to 0.5; a knob at min_x formats as an
        // empty string and becomes "0".
        string text = ((x - min_x) / (max_x - width - min_x)).ToString("#.##");

        if (text == string.Empty)
            text = "0";

        value = float.Parse(text);
        // Logs the current value to the console every frame.
        print(value);
    }

        public virtual void OnGUI()
    {
        // The track is offset by a quarter of the knob height so that it sits centred behind the
        // knob.
        GUI.DrawTexture
            (new Rect(min_x, y + height / 4, max_x - min_x, 30), slider_back_image);

        GUI.DrawTexture
            (new Rect(x, y, width, height), slider_image);
    }
}

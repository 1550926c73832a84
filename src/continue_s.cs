/*
 * Draws a menu button at fixed fractions of the screen and, when it is touched or clicked, loads
 * the saved level. Update recomputes the rectangle every frame so it follows the current
 * resolution. It then tests touches and, on Windows, the mouse against that rectangle and sets a
 * hover scale. OnGUI draws the texture enlarged about its centre by that scale. press loads a
 * scene only when a cemetery value is stored.
 */
using UnityEngine;
[System.Serializable]
public class continue_s : MonoBehaviour
{
    public Texture2D button_image;
    [HideInInspector]
    public float touch_x;
    [HideInInspector]
    public float touch_y;
    [HideInInspector]
    public float width;
    [HideInInspector]
    public float height;
    [HideInInspector]
    public float mask_width;
    [HideInInspector]
    public float mask_height;
    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;
    [HideInInspector]
    public float mask_x;
    [HideInInspector]
    public float mask_y;
    private float scale = 1;
    private float test_x;
    private float test_y;
    private float test_width;
    private float test_height;
    public virtual void Start()
    {
    }
    public virtual void Update()
    {
        // Position and size are fractions of the current screen. At 1920x1080 the button is about
        // 463 by 68 pixels, with its top-left corner at (768, 618).
        x = Screen.width * 0.4f;
        y = Screen.height * 0.5719997f;
        width = Screen.width * 0.3620004f / 1.5f;
        height = Screen.height * 0.09399995f / 1.5f;
        mask_width = width;
        mask_height = height;
        mask_x = x;
        mask_y = y;
        if (mask_width != width)
        {
            float delta = mask_width - width;
            mask_x -= delta / 2;
        }
        if (mask_height != height)
        {
            float delta = mask_height - height;
            mask_y -= delta / 2;
        }
        int i;
        for (i = 0; i < Input.touchCount; i++)
        {
            touch_x = Input.GetTouch(i).position.x;
            // Touch positions start at the bottom left, while GUI rectangles start at the top
            // left, so y is flipped before the hit test.
            touch_y = Screen.height - Input.GetTouch(i).position.y;
            if (touch_x > mask_x && touch_x < mask_x + mask_width && touch_y > mask_y && touch_y < mask_y + mask_height)
            {
                // Any touch inside the button enlarges it, but press fires only on the frame that
                // touch begins, so holding a finger down does not repeat it.
                scale = 1.1f;
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    press();
                }
            }
        }
        // If a finger slides off the button, the enlarged scale stays until every touch ends.
        if (Input.touchCount == 0)
        {
            scale = 1;
        }
        // The mouse path runs only in the Windows player and editor. Its y is flipped the same way
        // as touch y.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Screen.height - Input.mousePosition.y > y && Screen.height - Input.mousePosition.y < y + height && Input.mousePosition.x > x && Input.mousePosition.x < x + width)
            {
                scale = 1.05f;
                if (Input.GetMouseButton(0))
                {
                    scale = 1.1f;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    press();
                }
            }
            else
            {
                scale = 1;
            }
        }
    }
    public virtual void OnGUI()
    {
        float center_x = x + width / 2;
        float center_y = y + height / 2;
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(center_x, center_y));
        GUI.DrawTexture(new Rect(x, y, width, height), button_image);
    }
    public virtual void press()
    {
        // An empty cemetery value means nothing has been saved, so the press does nothing. For
        // example, a stored "3" loads scene3.
        if (PlayerPrefs.GetString("cemetery") != string.Empty)
        {
            PlayerPrefs.SetString("now_loading", "1");
            Application.LoadLevel("scene" + PlayerPrefs.GetString("cemetery"));
        }
    }
}

/*
 * Draws the new-game button at fixed fractions of the screen and loads the first level when it is
 * touched or clicked. Update recomputes the rectangle every frame from the current resolution and
 * hit-tests touches. On Windows it also hit-tests the mouse and sets a hover scale. OnGUI draws
 * the texture enlarged about its centre by that scale, and press always loads scene1 whatever is
 * saved.
 */
using UnityEngine;
[System.Serializable]
public class new_game_s : MonoBehaviour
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
        x = Screen.width * 0.4f;
        // At 1920x1080 the button sits at (768, 516) and is about 463 by 65 pixels, above the
        // continue and exit buttons.
        y = Screen.height * 0.4780006f;
        width = Screen.width * 0.3620004f / 1.5f;
        height = Screen.height * 0.08999996f / 1.5f;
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
            // Touch y starts at the bottom of the screen and GUI y at the top, so the value is
            // flipped before comparing it with the rectangle.
            touch_y = Screen.height - Input.GetTouch(i).position.y;
            if (touch_x > mask_x && touch_x < mask_x + mask_width && touch_y > mask_y && touch_y < mask_y + mask_height)
            {
                // Every touch inside enlarges the button, but press runs only on the frame the
                // touch begins, so a held finger loads the level once.
                scale = 1.1f;
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    press();
                }
            }
        }
        // A touch that slides off the button leaves it enlarged until every finger is lifted.
        if (Input.touchCount == 0)
        {
            scale = 1;
        }
        // The mouse is only tested in the Windows player and editor: hover gives 1.05, holding the
        // left button gives 1.1, and the click frame presses.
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
        Application.LoadLevel("scene1");
    }
}

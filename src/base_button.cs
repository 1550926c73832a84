/*
 * Draws a texture and turns touches, or mouse clicks in the editor, inside a hit box into press()
 * calls, raising scale while the box is touched or hovered. Start sets the hit box as a centered
 * box one fifth of the screen wide and one eighth high, and Update tests every touch and the mouse
 * against it each frame. The drawn rectangle is separate and comes from the test_ fractions. Arrow
 * keys nudge those fractions at runtime, and space prints them as x=Screen.width*... style
 * assignment lines.
 */
using UnityEngine;

[System.Serializable]
public class base_button : MonoBehaviour {
	
	public Texture2D	button_image;

	[HideInInspector]public float	touch_x, touch_y;
	[HideInInspector]public float	width, height;
	[HideInInspector]public float	mask_width, mask_height;
	[HideInInspector]public float 	x, y;
	[HideInInspector]public float	mask_x, mask_y;

	private float 			scale = 1;
	private float 			test_x,test_y;
	private float 			test_width,test_height;

	/***************This is init function*****************/
	public virtual void Start () {
		width  = Screen.width / 5;
		height = Screen.height / 8;
		x = Screen.width/2 - width/2;
		y = Screen.height/2 - height/2;
		
		mask_width  = width;
		mask_height = height;
		
		mask_x = x;
		mask_y = y;
		
		// The mask is re-centered only when its size differs from the drawn size; for width 100
		// and mask_width 120, mask_x moves left by 10.
		if (mask_width != width) {
			float difference = mask_width - width;
			mask_x = mask_x - difference / 2;			
			}
		
		if (mask_height != height) {
			float difference = mask_height - height;
			mask_y = mask_y - difference / 2;			
			}
		
		}
	
	/***************This is update function***************/
	public virtual void Update () {
		for (int ii = 0; ii < Input.touchCount; ii++) {	
			touch_x = Input.GetTouch(ii).position.x;
			// Touch positions start at the bottom-left while GUI rects start at the top-left, so y
			// is flipped before the comparison.
			touch_y = Screen.height - Input.GetTouch(ii).position.y;

			if (touch_x > mask_x  &&  touch_x < mask_x + mask_width  &&  
				touch_y > mask_y  &&  touch_y < mask_y + mask_height ) {
	
				scale = 1.1f;
			
				if (Input.GetTouch(ii).phase==TouchPhase.Began) press();
					
				}
			}
	
		if (Input.touchCount == 0) scale = 1;
	
		if (Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.OSXEditor) {
	
			if ((Screen.height - Input.mousePosition.y) > y    && 
				(Screen.height - Input.mousePosition.y) < y+height &&
				Input.mousePosition.x > x    && 
				Input.mousePosition.x < x+width ) {
				scale = 1.05f;
				if (Input.GetMouseButton(0)) scale = 1.1f;
				if (Input.GetMouseButtonDown(0)) press();
				} else {
			// In the editor this branch runs every frame, so a cursor outside the box resets scale
			// to 1 even after the touch loop raised it.
			scale = 1;
				}
			}
		
		// Each frame a key is held, a test_ fraction moves by 0.002 of the screen; with
		// LeftControl held the arrows resize instead of move.
		if (Input.GetKey(KeyCode.LeftControl)) {
			if (Input.GetKey("left"))  test_width -= 0.002f;
			if (Input.GetKey("right")) test_width += 0.002f;
			if (Input.GetKey("up"))    test_height -= 0.002f;
			if (Input.GetKey("down"))  test_height += 0.002f;
			} else {
			if (Input.GetKey("left"))  test_x -= 0.002f;
			if (Input.GetKey("right")) test_x += 0.002f;
			if (Input.GetKey("up"))    test_y -= 0.002f;
			if (Input.GetKey("down"))  test_y += 0.002f;	
			}	
		
		if (Input.GetKeyDown("space")) {
			var code = "";
			code += "x=Screen.width*" + test_x + ";\n";
			code += "y=Screen.height*" + test_y + ";\n";
			code += "width=Screen.width*" + test_width + ";\n";
			code += "height=Screen.height*" + test_height + ";\n";
			print(code);
			}
			
		
		}
		
	/******************This is GUI function*****************/
	public virtual void OnGUI () {
		GUI.DrawTexture(new Rect(Screen.width * test_x,Screen.height * test_y, Screen.width * test_width,Screen.height * test_height), button_image);
		}

	public virtual void press() {
		print("!!!!!!!!!!!!!!!!!!");
		}
	}

/*
 * The Options button of the base menu. Each frame it recomputes its rectangle from the current
 * screen size and hit-tests touches and editor mouse input against it. On press it swaps the base
 * buttons for the options panel.
 */
using UnityEngine;

[System.Serializable]
public class options_s : MonoBehaviour {
	
	public Texture2D	button_image;

	[HideInInspector]public float	touch_x, touch_y;
	[HideInInspector]public float	width, height;
	[HideInInspector]public float	mask_width, mask_height;
	[HideInInspector]public float 	x, y;
	[HideInInspector]public float	mask_x, mask_y;

	private float 			scale = 1;
	private float 			test_x,test_y;
	private float 			test_width,test_height;
	
	/************************Target************************/
	public GameObject options_buttons;

	/***************This is init function*****************/
	public virtual void Start () {
		
		}
	
	/***************This is update function***************/
	public virtual void Update () {
		x = Screen.width * .4f;
		y = Screen.height* .67200f;
		// Dividing by 1.5 shrinks the box to two thirds; on a 1500 by 1000 screen it is 362 by
		// about 65 pixels at 600, 672.
		width  = (Screen.width  * .36200f) / 1.5f;
		height = (Screen.height * .09800f) / 1.5f;
		
		mask_width  = width;
		mask_height = height;
		
		mask_x = x;
		mask_y = y;
		
		if (mask_width != width) {
			float difference = mask_width - width;
			mask_x = mask_x - difference / 2;			
			}
		
		if (mask_height != height) {
			float difference = mask_height - height;
			mask_y = mask_y - difference / 2;			
			}

		for (int ii = 0; ii < Input.touchCount; ii++) {	
			touch_x = Input.GetTouch(ii).position.x;
			touch_y = Screen.height - Input.GetTouch(ii).position.y;
		
			if (touch_x > mask_x  &&  touch_x < mask_x + mask_width  &&  
				touch_y > mask_y  &&  touch_y < mask_y + mask_height ) {
	
				scale = 1.1f;
			
				// scale marks the button as touched, but press fires only on the Began phase, so a
				// held finger does not repeat it.
				if (Input.GetTouch(ii).phase==TouchPhase.Began) press();
					
				}
			}
	
		// With no touches the scale resets; in the editor the mouse branch below decides it
		// instead.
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
				return;
				}
			scale = 1;
			}
		}
		
	/******************This is GUI function*****************/
	public virtual void OnGUI () {
		GUIUtility.ScaleAroundPivot ( new Vector2(scale,scale), new Vector2(x + width/2, y + height/2));
		GUI.DrawTexture(new Rect(x,y, width,height), button_image);
		}

	public virtual void press() {
		
		// The options set is spawned at its prefab's own stored position and rotation, then the
		// base menu is removed by its exact object name.
		Instantiate(options_buttons,options_buttons.transform.position,options_buttons.transform.rotation);
		Destroy(GameObject.Find("base_buttons"));
		}
	}

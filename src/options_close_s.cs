/*
 * A close button for the options panel. Start places it from screen fractions, and Update
 * hit-tests touches and, in the editor, the mouse. A press restores the base buttons, removes the
 * options panel and saves the sliders. press reads the music, sound, mouse and resolution sliders
 * by object name, so they must exist in the scene when it runs. It switches the fullscreen
 * resolution only when the resolution step has changed.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class options_close_s : MonoBehaviour {
	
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
	public GameObject base_buttons;

	/***************This is init function*****************/
	public virtual void Start () {
		x = Screen.width * 0.4260005f;
		y = Screen.height*0.7379976f;
		width = Screen.width * 0.1359999f;
		height = Screen.height * 0.168f;
		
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
		
		}
	
	/***************This is update function***************/
	public virtual void Update () {
		for (int ii = 0; ii < Input.touchCount; ii++) {	
			touch_x = Input.GetTouch(ii).position.x;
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
				// Returning keeps the hover or pressed scale; falling through means the cursor is
				// outside, so scale goes back to 1.
				return;
				}
			scale = 1;
			}
		}
		
	/******************This is GUI function*****************/
	public virtual void OnGUI () {
		// Scales the GUI around the button's center, so 1.1 grows it by a tenth without moving the
		// center.
		GUIUtility.ScaleAroundPivot ( new Vector2(scale,scale), new Vector2(x + width/2, y + height/2));
		GUI.DrawTexture(new Rect(x,y, width,height), button_image);
		}

	public virtual void press() {
		
		// Unity names instantiated copies with a "(Clone)" suffix, which is why the panel is
		// looked up under that name.
		Instantiate(base_buttons,transform.position,transform.rotation);
		Destroy(GameObject.Find("options_set(Clone)"));
		
		
		music_slider_s music_slider = GameObject.Find("music_slider").GetComponent("music_slider_s") as music_slider_s;
		// Floats are stored as strings, which matches the parseFloat reads in the sliders' Start.
		PlayerPrefs.SetString("music",""+music_slider.value);
		sound_slider_s sound_slider = GameObject.Find("sound_slider").GetComponent("sound_slider_s") as sound_slider_s;
		PlayerPrefs.SetString("sound",""+sound_slider.value);
		mouse_slider_s mouse_slider = GameObject.Find("mouse_slider").GetComponent("mouse_slider_s") as mouse_slider_s;
		PlayerPrefs.SetString("mouse",""+mouse_slider.value);
		
		// Read before the new value overwrites the preference, because the comparison below needs
		// the previous step.
		var old_step = Mathf.Ceil(UnityBuiltins.parseFloat(PlayerPrefs.GetString("resolution")) * 10);
		
		resolution_slider_s resolution_slider = GameObject.Find("resolution_slider").GetComponent("resolution_slider_s") as resolution_slider_s;
		PlayerPrefs.SetString("resolution",""+resolution_slider.value);
		
		// The step is value times 10 rounded up, giving 0 to 10: a stored 0.3 is step 3, and a new
		// 0.47 rounds up to 5, so the screen switches to 1280 by 720 fullscreen.
		if (old_step != Mathf.Ceil(resolution_slider.value * 10)) {
			var new_step = (int)Mathf.Ceil(resolution_slider.value * 10);
			if (new_step == 0) Screen.SetResolution(640,480,true);
			if (new_step == 1) Screen.SetResolution(720,480,true);
			if (new_step == 2) Screen.SetResolution(800,600,true);
			if (new_step == 3) Screen.SetResolution(1024,768,true);
			if (new_step == 4) Screen.SetResolution(1152,864,true);
			if (new_step == 5) Screen.SetResolution(1280,720,true);
			if (new_step == 6) Screen.SetResolution(1280,768,true);
			if (new_step == 7) Screen.SetResolution(1280,800,true);
			if (new_step == 8) Screen.SetResolution(1360,768,true);
			if (new_step == 9) Screen.SetResolution(1366,768,true);
			if (new_step == 10) Screen.SetResolution(1600,900,true);
			
			}
		
		
		}
	}

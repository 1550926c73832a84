/*
 * A horizontal slider for mouse sensitivity whose knob position becomes a value from 0 to 1. Start
 * lays out a 300-pixel track centered on the screen and places the knob from the "mouse"
 * preference, writing 0.5 first if none is stored. Update moves the knob from touch drags, or from
 * mouse drags on Windows, then recomputes value from the knob position. OnGUI draws the track, the
 * knob and a 0 to 10 label.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class mouse_slider_s : MonoBehaviour {
	
	public Texture2D	slider_image;
	public Texture2D	slider_back_image;
		
	[HideInInspector]public float	touch_x;
	[HideInInspector]public float	touch_y;
	[HideInInspector]public float	width;
	[HideInInspector]public float	height;
	[HideInInspector]public float	mask_width;
	[HideInInspector]public float	mask_height;
	[HideInInspector]public float 	x;
	[HideInInspector]public float 	min_x,max_x;
	[HideInInspector]public float 	y;
	[HideInInspector]public float	mask_x;
	[HideInInspector]public float	mask_y;
	
	public float 	value;
	private int 	me_enabled;
	
	public GUIStyle font;
		
	public virtual void Start () {
		width = 30;
		height = 60;
		min_x = Screen.width/2 - 150;
		max_x = Screen.width/2 + 150;
		x = Mathf.Ceil(min_x + (max_x - min_x)/2);
		y = Screen.height * 0.45f;
	
		mask_width = width;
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
		
		if (PlayerPrefs.GetString("mouse")==string.Empty) PlayerPrefs.SetString("mouse","0.5");
		
		// The knob's left edge travels from min_x to max_x minus width, which is 270 pixels, so a
		// stored 0.5 puts it 135 pixels right of min_x.
		x = min_x + (max_x - width - min_x)*UnityBuiltins.parseFloat(PlayerPrefs.GetString("mouse"));
		
			
		}
	
	public virtual void Update () {
		for (int ii = 0; ii < Input.touchCount; ii++) {	
			touch_x = Input.GetTouch(ii).position.x;
			touch_y = Screen.height - Input.GetTouch(ii).position.y;
			if (touch_x > min_x  &&  touch_x < max_x + width  &&  
				touch_y > mask_y  &&  touch_y < mask_y + mask_height ) {
				if (Input.GetTouch(ii).phase==TouchPhase.Moved) {
				
				
					x = touch_x - width/2;
			
					if (x < min_x) 			x = min_x;
					if (x > max_x - width) 	x = max_x - width;			
				
					}
				}
			}
			
		if (Application.platform == RuntimePlatform.WindowsEditor || 
			Application.platform == RuntimePlatform.WindowsPlayer) {
	
			if (Input.mousePosition.x > min_x  &&  Input.mousePosition.x < max_x + width  &&  
				Screen.height - Input.mousePosition.y > y  &&  Screen.height - Input.mousePosition.y < y + height ) {
				// me_enabled latches on a press inside the track area and clears on release
				// anywhere, so a drag keeps following the cursor after it leaves the track.
				if (Input.GetMouseButtonDown(0)) me_enabled = 1;
				}
			
			if (me_enabled == 1) {
				x = Input.mousePosition.x - width/2;
			
				if (x < min_x) 			x = min_x;
				if (x > max_x - width) 	x = max_x - width;
				}
			if (Input.GetMouseButtonUp(0)) me_enabled = 0;
			}
		
		// The "#.##" format rounds to two decimals and prints zero as an empty string, which is
		// why that case becomes "0"; a knob 90 pixels along gives 0.33.
		var v = ((x - min_x) / (max_x - width - min_x)).ToString("#.##");
		if (v == string.Empty) v = "0"; 
		value = UnityBuiltins.parseFloat(v);
		}
		

	public virtual void OnGUI () {
		GUI.DrawTexture(new Rect(min_x,y+height/4,max_x - min_x,30), slider_back_image);
		GUI.DrawTexture(new Rect(x,y,width,height), slider_image);
		GUI.Label (new Rect (min_x,y-height/2, max_x - min_x,50), "Mouse Sensitivity: "+Mathf.Ceil(value*10), font);
		}
	}

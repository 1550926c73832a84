/*
 * A knob-and-track slider for music volume, with the same layout and dragging as the mouse
 * sensitivity slider, defaulting the "music" preference to 1. Start also looks up the defaulter
 * object's component. Every Update pushes the current value into that component's audio volume, so
 * dragging changes the music at once. options_close_s copies value back into the preference when
 * the options panel closes.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class music_slider_s : MonoBehaviour {
	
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
	private int		me_enabled;
	public 	GUIStyle	font;
	
	private defaulter_s defaulter_s;
	
	public virtual void Start () {
		width = 30;
		height = 60;
		min_x = Screen.width/2 - 150;
		max_x = Screen.width/2 + 150;
		x = Mathf.Ceil(min_x + (max_x - min_x)/2);
		y = Screen.height*.15f;
	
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
		
		if (PlayerPrefs.GetString("music")==string.Empty) PlayerPrefs.SetString("music","1");
		
		x = min_x + (max_x - width - min_x)*UnityBuiltins.parseFloat(PlayerPrefs.GetString("music"));
		
		// The scene must hold an active object named defaulter that carries defaulter_s, because
		// GameObject.Find does not see inactive objects.
		this.defaulter_s = GameObject.Find("defaulter").GetComponent("defaulter_s") as defaulter_s;
		}
	
	
	
	public virtual void Update () {
		for (int ii = 0; ii < Input.touchCount; ii++) {	
			touch_x = Input.GetTouch(ii).position.x;
			touch_y = Screen.height - Input.GetTouch(ii).position.y;
			// A touch counts if it lies between min_x and max_x plus width and within the knob's
			// 60-pixel band; only Moved phases shift the knob, centering it under the finger and
			// clamping it to its travel.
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
				if (Input.GetMouseButtonDown(0)) me_enabled = 1;
				}
			
			if (me_enabled == 1) {
				x = Input.mousePosition.x - width/2;
			
				if (x < min_x) 			x = min_x;
				if (x > max_x - width) 	x = max_x - width;
				}
			if (Input.GetMouseButtonUp(0)) me_enabled = 0;
			}
				
		var v = ((x - min_x) / (max_x - width - min_x)).ToString("#.##");
		if (v == string.Empty) v = "0"; 
		
		value = UnityBuiltins.parseFloat(v);
		
		// Runs every frame, so the music volume follows the knob during a drag; at the left end of
		// the track value is 0.
		this.defaulter_s.audio.volume = value;
		
		
		}
		
	
	public virtual void OnGUI () {
		GUI.DrawTexture(new Rect(min_x,y+height/4,max_x - min_x,30), slider_back_image);
		GUI.DrawTexture(new Rect(x,y,width,height), slider_image);
		GUI.Label (new Rect (min_x,y-height/2, max_x - min_x,50), "Music Volume: "+Mathf.Ceil(value*10), font);
		}
	}

/*
 * Draws a fixed backdrop texture for the options panel at fractions of the screen size; its Update
 * is empty, so nothing here handles input and scale stays 1.
 */
using UnityEngine;

[System.Serializable]
public class options_back_s : MonoBehaviour {
	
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
		// On a 1000 by 500 screen the panel starts at x 268, y 33 and is about 462 by 432 pixels.
		x = Screen.width * 0.2680002f;
		y = Screen.height * 0.066f;
		width = Screen.width * 0.4620006f;
		height = Screen.height * 0.863996f;
		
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
		}
		
	/******************This is GUI function*****************/
	public virtual void OnGUI () {
		// A higher GUI.depth draws earlier, so this panel sits behind the other OnGUI scripts
		// here, which keep the default depth of 0.
		GUI.depth = 4;
		GUIUtility.ScaleAroundPivot ( new Vector2(scale,scale), new Vector2(x + width/2, y + height/2));
		GUI.DrawTexture(new Rect(x,y, width,height), button_image);
		}

	public virtual void press() {
		print("!!!!!!!!!!!!!!!!!!");
		}
	}

/*
 * Shows the closing message over a shaking shadow and quits on Escape; Start plays this object's
 * audio at the volume saved under "music".
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class close_game_s : MonoBehaviour {

	public GUIStyle font;
	public GUIStyle font2;
	public GUIStyle font3;
	public GUIStyle font4;

	public virtual void Start () {
		 
		audio.Play();
		audio.volume 	= UnityBuiltins.parseFloat(PlayerPrefs.GetString("music"));
		}
	
	public virtual void Update () {
		if (Input.GetKeyDown("escape")) Application.Quit();
		}
		
	public virtual void OnGUI () {
		    
		    // Random.value lies between 0 and 1, so this copy jitters up to 5 pixels either way
		    // each frame; the steady copy drawn after it sits on top.
		    GUI.Label (new Rect (-5 + Random.value*10,-5 + Random.value*10, Screen.width,Screen.height),"Zexus is no more!\n You save the world!\n CONGRATULATION!", font2);
			GUI.Label (new Rect (0,0, Screen.width,Screen.height),"Zexus is no more!\n You save the world!\n CONGRATULATION!", font);
			
			GUI.Label (new Rect (-5 + Random.value*10,-5 + Random.value*10, Screen.width,Screen.height),"press ESC for close the game", font3);
			GUI.Label (new Rect (0,0, Screen.width,Screen.height),"press ESC for close the game", font4);
		
			
		}
	}

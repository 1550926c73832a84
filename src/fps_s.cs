/*
 * Shows a frames-per-second label averaged over each updateInterval seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class fps_s : MonoBehaviour {
public GUIStyle current_font;

public float updateInterval = 0.5f;
 
private float accum = 0.0f; // FPS accumulated over the interval
private int frames = 0; // Frames drawn over the interval
private float timeleft; // Left time for current interval
 
private string fps_text;
private int step;
  
    public void Start(){
    }
    
    public void Update(){

step++;

    // timeleft starts at 0, so the first Update already publishes a one-frame reading.
    timeleft -=Time.deltaTime;
    
        // Example: at 60 fps with timeScale 1, each frame adds about 60. Over 0.5 s about 30
        // frames average to 60.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
 
        
        if( timeleft <= 0.0f ) {
fps_text="fps:"+( accum / frames).ToString("f0");
timeleft = updateInterval;
accum = 0.0f;
frames = 0;
}
    }
    
    

public void OnGUI(){
GUI.Label(new Rect(0, 0, Screen.width, Screen.height), fps_text, current_font);
}
public void Main () {
Application.targetFrameRate = 60;

}
}

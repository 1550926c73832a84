/*
 * Moves the boss wreck after the kill. For its first 30 ticks it eases its rigidbody toward a
 * fixed rotation. It pushes the wreck along the camera's forward while sinking it at 6 units per
 * second, and spawns one explosion on the first tick. At tick 300 it tells the GUI drawer to go to
 * scene 2 with the level complete.
 */
using System;
using UnityEngine;

[Serializable]
public class boss1_end_s : MonoBehaviour
{
    GameObject my_camera;
    float step = 20;
    Vector3 dir;
    public GameObject exp;
    int rel;
    int next_level;

    public virtual void Start()
    {
        my_camera = GameObject.Find("camera");
    }

    public virtual void FixedUpdate()
    {
        if (rel < 30) { rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation, Quaternion.Euler(180, 180, 170), 0.2F); }
        // Step falls 0.2 per tick from 20, so the forward push reaches zero after 100 ticks.
        step = step - 0.2F;
        if (step < 0)
        {
            step = 0;
        }

        dir = my_camera.transform.forward * step;
        dir = dir - new Vector3(0, 6, 0);
        rigidbody.velocity = dir;
        rel++;
        if (rel == 1)
        {
            Instantiate(exp, transform.position, transform.rotation);
        }

        next_level++;
        if (next_level == 300)
        {
            gui_drawer_s gui_drawer = GameObject.Find("gui_drawer").GetComponent("gui_drawer_s") as gui_drawer_s;
            gui_drawer.to_scene = 2;
            gui_drawer.level_complete = 1;
        }

    }

    public virtual void pause()
    {
        enabled = false;
    }

    public virtual void play()
    {
        enabled = true;
    }
}

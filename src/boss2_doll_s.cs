/*
 * Plays the second boss's ending. On start it destroys every object tagged enemy. It sets gg's
 * shake to 1 at ticks 70 and 170, and at tick 500 tells the GUI drawer to go to scene 3 with the
 * level complete.
 */
using System;
using UnityEngine;

[Serializable]
public class boss2_doll_s : MonoBehaviour
{
    gg_s my_gg_s;
    int step;
    int next_level;

    public virtual void Start()
    {
        my_gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        int index;
        for (index = 0; index < enemies.Length; index++)
        {
            Destroy(enemies[index]);
        }

    }

    public virtual void FixedUpdate()
    {
        step++;
        if (step == 70 || step == 170)
        {
            my_gg_s.shake = 1;
        }

        // next_level keeps counting past 500, so the handoff fires exactly once.
        next_level++;
        if (next_level == 500)
        {
            gui_drawer_s gui_drawer = GameObject.Find("gui_drawer").GetComponent("gui_drawer_s") as gui_drawer_s;
            gui_drawer.to_scene = 3;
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

/*
 * Collects damage from hp_down and hp_down_launcher into a local buffer, scaled down by a divisor.
 * Each physics tick it subtracts the buffer from the boss1_s hp on boss1_platform.
 */
using System;
using UnityEngine;

[Serializable]
public class boss1_collider_s : MonoBehaviour
{
    float hp;
    boss1_s platform;
    gg_s gg_s;

    public virtual void Start()
    {
        platform = GameObject.Find("boss1_platform").GetComponent("boss1_s") as boss1_s;
        gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
    }

    public virtual void FixedUpdate()
    {
        // Damage is summed by the hit methods and applied once per physics tick, then cleared.
        platform.hp = platform.hp - hp;
        hp = 0;
    }

    public virtual void pause()
    {
        enabled = false;
    }

    public virtual void play()
    {
        enabled = true;
    }

    public virtual void hp_down(float value)
    {
        // When gg's draw_weapon is 3, the divisor is 300 instead of 1000, so the same value does
        // about 3.3 times more damage.
        if (gg_s.draw_weapon != 3)
        {
            hp += value / 1000;
        }

        else {
            hp += value / 300;
        }
    }

    public virtual void hp_down_launcher(float value)
    {
        hp += value / 500;
    }
}

/*
 * Throws a rock with a random size. On start it picks a scale from 1 to 4, a random yaw and a
 * random mesh orientation. Each tick it rises by 0.12 minus a growing fall speed, moves 0.1
 * forward and tumbles its mesh. It is destroyed once y drops below -2.
 */
using System;
using UnityEngine;

[Serializable]
public class worm_rock_s : MonoBehaviour
{
    public GameObject mesh;
    float fall_speed;
    float jump_power = 0.12F;
    float scale;

    public virtual void Start()
    {
        scale = 1 + UnityEngine.Random.value * 3;
        transform.Rotate(0, UnityEngine.Random.value * 360, 0);
        transform.localScale = new Vector3(scale, scale,scale);
        mesh.transform.rotation = Quaternion.Euler(UnityEngine.Random.value * 360, UnityEngine.Random.value * 360, UnityEngine.Random.value * 360);
    }

    public virtual void FixedUpdate()
    {
        // fall_speed gains 0.005 per tick, so the rock rises for 23 ticks, holds still on tick 24
        // and then falls faster each tick.
        fall_speed = fall_speed + 0.005F;
        Vector3 pos = transform.position;
        pos.y = pos.y - fall_speed;
        transform.position = pos;
        pos = transform.position;
        pos.y = pos.y + jump_power;
        transform.position = pos;
        transform.Translate(Vector3.forward * 0.1F);
        mesh.transform.Rotate(10, 10, 10);
        if (transform.position.y < -2)
        {
            Destroy(gameObject);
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

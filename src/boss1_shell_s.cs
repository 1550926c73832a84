/*
 * Moves a boss shell ahead 0.35 units per physics tick and destroys it at tick 200. Each tick it
 * casts 4-unit rays forward and backward. Each ray that hits the object named gg takes one from
 * gg_s hp, so up to two per tick, repeated every tick while in range.
 */
using System;
using UnityEngine;

[Serializable]
public class boss1_shell_s : MonoBehaviour
{
    float speed = 0.35F;
    int step;
    RaycastHit ray;
    gg_s gg_s;

    public virtual void Start()
    {
        gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
    }

    public virtual void FixedUpdate()
    {
        step++;
        if (step == 200)
        {
            Destroy(gameObject);
        }

        ray = my_ray(transform.position, transform.forward, 4);
        if (ray.collider != null && ray.collider.gameObject.name == "gg")
        {
            gg_s.hp = gg_s.hp - 1;
        }

        ray = my_ray(transform.position, -transform.forward, 4);
        if (ray.collider != null && ray.collider.gameObject.name == "gg")
        {
            gg_s.hp = gg_s.hp - 1;
        }

        transform.Translate(Vector3.forward * speed);
    }

    public virtual void pause()
    {
        enabled = false;
    }

    public virtual void play()
    {
        enabled = true;
    }

    public virtual RaycastHit my_ray(Vector3 start_pos, Vector3 dir, float dist)
    {
        // start_pos + dir - start_pos reduces to dir, and it is normalized, so each ray reaches
        // exactly dist.
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * 0.1F, Color.blue);
        RaycastHit hitRay;
        Physics.Raycast(start_pos, (start_pos + dir - start_pos).normalized, out hitRay, dist);
        return hitRay;
    }
}

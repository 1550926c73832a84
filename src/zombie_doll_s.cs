/*
 * Pushes a multi-part body and then fades it away. Start tags its colliders, picks the child named
 * Bone19 as the part to push, and sets a starting push strength from gg_s.draw_weapon. Each
 * physics step drives that part along the gg object's forward direction while the strength lasts.
 * After 300 steps it fades every renderer and destroys the object.
 */
using System;
using UnityEngine;

[Serializable]
public class zombie_doll_s : MonoBehaviour
{
    public GameObject my_centr;
    private Component[] comp;
    private Component[] comp2;
    public Material trans_mat;
    private int step;
    private float alpha = 1;
    private int i;
    private int i2;
    /// <summary>
    /// Push strength, counted in physics steps; it drops by 1 each step and the push stops at zero.
    /// </summary>
    private float in_shock = 13;
    private Vector3 dir;
    private gg_s gg_s;
    private GameObject[] colliders;

    public virtual void Start()
    {
        gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
        comp = gameObject.GetComponentsInChildren(typeof(Renderer));
        comp2 = gameObject.GetComponentsInChildren(typeof(Collider));
        colliders = GameObject.FindGameObjectsWithTag("ignore_doll");
        i = 0;
        // Every child collider is tagged doll_part. Unless its object is named zombie_doll(Clone),
        // it ignores collisions with each object tagged ignore_doll.
        while (i < comp2.Length)
        {
            comp2[i].gameObject.tag = "doll_part";
            if (comp2[i].gameObject.name == "Bone19")
                my_centr = comp2[i].gameObject;
            i2 = 0;
            for (; i2 < colliders.Length; i2++)
                if (comp2[i].collider.gameObject.name != "zombie_doll(Clone)")
                    Physics.IgnoreCollision(comp2[i].collider, colliders[i2].collider);
            i++;
        }
        // The starting shock depends on the weapon drawn. Weapon 1 gives 14-19, weapon 2 gives
        // 5-10, and weapons 3 or 4 give 20-30. Any other weapon keeps the default of 13.
        if (gg_s.draw_weapon == 1)
            in_shock = 14 + UnityEngine.Random.value * 5;
        if (gg_s.draw_weapon == 2)
            in_shock = 5 + UnityEngine.Random.value * 5;
        if (gg_s.draw_weapon == 3 || gg_s.draw_weapon == 4)
            in_shock = 20 + UnityEngine.Random.value * 10;
    }

    public virtual void FixedUpdate()
    {
        step++;
        // Step 301 swaps every renderer to trans_mat, then alpha falls by 0.1 per step from 1, so
        // the object is destroyed about ten steps later.
        if (step > 300)
        {
            for (int a = 0; a < comp.Length; a++)
            {
                if (step == 301) comp[a].gameObject.renderer.material = trans_mat;
                comp[a].gameObject.renderer.material.SetColor("_Color", new Color(1, 1, 1, alpha));
            }
            alpha -= 0.1f;
            if (alpha <= 0)
                Destroy(gameObject);
        }
        in_shock -= 1;
        if (in_shock > 0)
        {
            dir = Vector3.zero;
            // With the default 13 the first push is 14 (12+2), one less each step after; my_centr
            // must already be set, from the inspector or Bone19.
            dir += gg_s.transform.forward * (in_shock + 2);
            dir += new Vector3(0, 1, 0);
            my_centr.rigidbody.velocity = dir;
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

/*
 * Steers a chasing enemy that each physics step turns toward a target point (to_x, to_z) on the
 * ground plane. The target is the gg object's position, or a detour point chosen by short raycasts
 * when something blocks the way. Within 1 unit it plays an attack that changes gg_s fields once
 * per swing, and otherwise it runs, falls or snaps to the ground. The hp_down methods and
 * chain_shock change hp and in_shock from outside, and FixedUpdate reacts on the next step. At hp
 * 0 or below it decrements a control point counter, spawns the doll object, may play one of two
 * sounds and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class zombie_s : MonoBehaviour
{
    private gg_s gg_s;
    private float to_x;
    private float to_z;
    /// <summary>
    /// Detour point, where (0, 0) means no detour is active.
    /// </summary>
    private float to_free_x;
    private float to_free_z;
    /// <summary>
    /// Grows by 0.1 per step while no ground is under the body and is subtracted from vertical
    /// velocity.
    /// </summary>
    private float fall_speed;
    private RaycastHit ground_ray;
    private Vector3 dir;
    private float speed = 1;
    public AnimationClip anim_run;
    public AnimationClip anim_attack;
    public AnimationClip anim_idle;
    public GameObject mesh;
    private float pre_x;
    private float pre_z;
    private int pre_time;
    private RaycastHit first_ray;
    /// <summary>
    /// Step counter since the last hit or attack restart; it gates how often a swing can deal
    /// damage.
    /// </summary>
    private int attack_rel;
    /// <summary>
    /// Set to 1 for the length of an attack clip, so the swing finishes even if the distance grows
    /// past 1.
    /// </summary>
    private float start_attack;
    public float hp = 100;
    public GameObject doll;
    /// <summary>
    /// Countdown of 10 steps after taking damage, during which the run animation is not started.
    /// </summary>
    private int pain_time;
    /// <summary>
    /// hp at the end of the previous step, compared to detect damage taken between steps.
    /// </summary>
    private float pre_hp;
    private float doll_power;
    private float dist_from_gg;
    private int idle;
    private control_point_s my_control_point_s;
    public GameObject sound_end1;
    public GameObject sound_end2;
    /// <summary>
    /// Steps of push left after chain_shock; while it is above zero, chasing and attacking are
    /// skipped.
    /// </summary>
    private int in_shock;
    private GameObject sound;

    public virtual void Start()
    {
        // Gives each enemy a speed in the range 1 to 1.3.
        speed += UnityEngine.Random.value * 0.3f;
        pre_hp = hp;
        gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
        to_x = gg_s.transform.position.x;
        to_z = gg_s.transform.position.z;
        mesh.animation.AddClip(anim_run, "anim_run");
        mesh.animation.AddClip(anim_attack, "anim_attack");
        mesh.animation.AddClip(anim_idle, "anim_idle");
        gameObject.name = "zombie";
        my_control_point_s = GameObject.Find("control_point").GetComponent("control_point_s") as control_point_s;
        audio.volume = gg_s.sound_volume - 0.3f;
    }

    public virtual void FixedUpdate()
    {
        dir = new Vector3(0, 0, 0);
        // Turns 8% of the way per step toward the target, looking at its own height so that the
        // body does not pitch.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(to_x, transform.position.y, to_z) - transform.position), 0.08f);
        dist_from_gg = Vector3.Distance(transform.position, gg_s.transform.position);
        // Any damage cancels idle for good, because nothing sets idle back to 1.
        if (hp < 100)
            idle = 0;
        if (idle == 1)
            mesh.animation.CrossFade("anim_idle");
        else if (in_shock == 0)
            if (dist_from_gg > 1 && start_attack == 0)
            {
                if (pain_time == 0)
                    mesh.animation.CrossFade("anim_run");
                // my_ray divides the distance by 3, so this probe reaches 1 unit ahead and the
                // backward probe below reaches about 0.67.
                first_ray = my_ray(transform.position, transform.forward, 3);
                if (first_ray.collider != null && first_ray.collider.gameObject.name != "gg" && first_ray.collider.gameObject.name != "Plane")
                {
                    // Vector3.zero marks a direction as blocked. Free candidates are points 3
                    // units out diagonally or sideways, or 1.3 units behind.
                    Vector3 to_free = new Vector3(0, 0, 0);
                    Vector3 to_free_1 = new Vector3(0, 0, 0);
                    Vector3 to_free_2 = new Vector3(0, 0, 0);
                    Vector3 to_free_3 = new Vector3(0, 0, 0);
                    Vector3 to_free_4 = new Vector3(0, 0, 0);
                    Vector3 to_free_5 = new Vector3(0, 0, 0);
                    var look_0 = my_ray(transform.position, transform.forward - transform.right / 2, 3);
                    var look_1 = my_ray(transform.position, transform.forward + transform.right / 2, 3);
                    var look_2 = my_ray(transform.position, transform.right, 3);
                    var look_3 = my_ray(transform.position, -transform.right, 3);
                    var look_4 = my_ray(transform.position, -transform.forward, 2);
                    if (look_0.collider == null)
                        to_free_1 = transform.position + (transform.forward - transform.right / 2).normalized * 3;
                    if (look_1.collider == null)
                        to_free_2 = transform.position + (transform.forward + transform.right / 2).normalized * 3;
                    if (look_2.collider == null)
                        to_free_3 = transform.position + transform.right.normalized * 3;
                    if (look_3.collider == null)
                        to_free_4 = transform.position - transform.right.normalized * 3;
                    if (look_4.collider == null)
                        to_free_5 = transform.position - transform.forward.normalized * 1.3f;
                    // Both front diagonals take priority, with a coin flip when both are free. If
                    // neither is free, a free side is used, again at random when both are.
                    if (to_free_1 == Vector3.zero && to_free_2 == Vector3.zero)
                    {
                        if ((to_free_3 != Vector3.zero) && (to_free_4 != Vector3.zero))
                        {
                            if (UnityEngine.Random.value > 0.5f)
                                to_free = to_free_3;
                            else
                                to_free = to_free_4;
                        }
                        else
                        {
                            if (to_free_3 != Vector3.zero)
                                to_free = to_free_3;
                            if (to_free_4 != Vector3.zero)
                                to_free = to_free_4;
                        }
                    }
                    else if (to_free_1 != Vector3.zero && to_free_2 != Vector3.zero)
                        if (UnityEngine.Random.value > 0.5f)
                            to_free = to_free_1;
                        else
                            to_free = to_free_2;
                    else
                    {
                        if (to_free_1 != Vector3.zero)
                            to_free = to_free_1;
                        if (to_free_2 != Vector3.zero)
                            to_free = to_free_2;
                    }
                    // With all four forward and side probes blocked it backs off; if behind is
                    // blocked too, to_free stays zero and no detour starts.
                    if (to_free_1 == Vector3.zero && to_free_2 == Vector3.zero && to_free_3 == Vector3.zero && to_free_4 == Vector3.zero)
                        to_free = to_free_5;
                    // A clown in the way picks a front diagonal at random regardless of which is
                    // free, and a blocked pick of zero clears the detour.
                    if (first_ray.collider.gameObject.name == "clown")
                        if (UnityEngine.Random.value > 0.5f)
                            to_free = to_free_1;
                        else
                            to_free = to_free_2;
                    to_free_x = to_free.x;
                    to_free_z = to_free.z;
                }
                if (to_free_x == 0 && to_free_z == 0)
                {
                    to_x = gg_s.transform.position.x;
                    to_z = gg_s.transform.position.z;
                }
                else if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(to_free_x, to_free_z)) < 1)
                {
                    to_free_x = 0;
                    to_free_z = 0;
                }
                else
                {
                    to_x = to_free_x;
                    to_z = to_free_z;
                }
                // Velocity follows the current facing, and the facing lags behind the target
                // because of the slow turn.
                dir = transform.forward * speed;
            }
            else
            {
                // Reached when within 1 unit of gg, or when an attack is already in progress.
                start_attack = 1;
                attack_rel++;
                if (!mesh.animation.IsPlaying("anim_attack"))
                {
                    mesh.animation.CrossFade("anim_attack");
                    mesh.animation.Rewind("anim_attack");
                    attack_rel = 0;
                }
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(gg_s.transform.position - transform.position), 0.5f);
                // Fraction of the clip played, with wrap-around; at time 0.37 of a clip 1 second
                // long it is 0.37, inside the 0.35 to 0.4 hit window.
                float progress = (mesh.animation["anim_attack"].time / mesh.animation["anim_attack"].length) % 1;
                attack_rel++;
                // attack_rel rises twice per step, so above 30 means at least 16 steps since it
                // was reset. Each hit takes 5 from gg_s.hp and moves rot_x and rot_y by a random
                // amount between -20 and 20.
                if (mesh.animation.IsPlaying("anim_attack") && progress > 0.35f && progress < 0.4f && attack_rel > 30)
                {
                    gg_s.hp = gg_s.hp - 5;
                    gg_s.shake = 0.1f;
                    gg_s.rot_x = gg_s.rot_x - 20;
                    gg_s.rot_x = gg_s.rot_x + UnityEngine.Random.value * 40;
                    gg_s.rot_y = gg_s.rot_y - 20;
                    gg_s.rot_y = gg_s.rot_y + UnityEngine.Random.value * 40;
                    attack_rel = 0;
                }
                // Ends the attack in the last 0.2 seconds of the clip, so the distance check
                // decides the next step.
                if (mesh.animation["anim_attack"].time > mesh.animation["anim_attack"].length - 0.2f)
                    start_attack = 0;
            }
        else
        {
            // Decrements before pushing: after chain_shock's 8 the pushes are 28, 24, down to 0,
            // across 8 steps.
            in_shock--;
            dir += gg_s.transform.forward * (in_shock * 4);
        }
        // my_ray2 keeps the full 0.8 distance, unlike my_ray.
        ground_ray = my_ray2(transform.position, new Vector3(0, -1, 0), 0.8f);
        if (ground_ray.collider == null)
            fall_speed += 0.1f;
        else
        {
            if (ground_ray.collider.gameObject.name == "Plane")
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
            // Snaps 0.76 above the ground hit, inside the 0.8 probe, so the next step finds ground
            // again.
            transform.position = new Vector3(transform.position.x, ground_ray.point.y + 0.76f, transform.position.z);
            fall_speed = 0;
        }
        dir -= new Vector3(0, fall_speed, 0);
        // Velocity is overwritten every step, so only dir and fall_speed move the body.
        rigidbody.velocity = dir;
        if (hp <= 0)
        {
            // enemy_number[5] counts this enemy type at the control point.
            my_control_point_s.enemy_number[5] = my_control_point_s.enemy_number[5] - 1;
            Instantiate(doll, transform.position - new Vector3(0, 1, 0), transform.rotation);
            Destroy(gameObject);
            // Disabled, it gets no more physics steps of this frame to die again in.
            enabled = false;
            // One of two death sounds at 50/50, only when sound_volume is above zero, played 0.4
            // louder and removed after 3 seconds.
            if (UnityEngine.Random.value > 0.5f)
            {
                if (gg_s.sound_volume > 0)
                {
                    sound = Instantiate(sound_end1, transform.position, transform.rotation) as GameObject;
                    sound.audio.volume = gg_s.sound_volume + 0.4f;
                    Destroy(sound, 3);
                }
            }
            else
            {
                if (gg_s.sound_volume > 0)
                {
                    sound = Instantiate(sound_end2, transform.position, transform.rotation) as GameObject;
                    sound.audio.volume = gg_s.sound_volume + 0.4f;
                    Destroy(sound, 3);
                }
            }
        }
        // Damage since the last step replays the attack clip as a flinch, unless a flinch is
        // running or an attack clip is already playing.
        if (pre_hp != hp)
            if (pain_time <= 0)
                if (!mesh.animation.IsPlaying("anim_attack"))
                {
                    pain_time = 10;
                    mesh.animation.Rewind("anim_attack");
                    mesh.animation.CrossFade("anim_attack");
                }
        pre_hp = hp;
        if (pain_time > 0)
            pain_time--;
        // Zeroes the x rotation so the body stays upright after the look rotations.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
    }

    /// <summary>
    /// Casts along dir normalized for a third of dist and draws debug rays; with no hit it returns
    /// a default RaycastHit whose collider is null.
    /// </summary>
    public virtual RaycastHit my_ray(Vector3 start_pos, Vector3 dir, float dist)
    {
        dist = dist / 3;
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * 0.1f, Color.blue);
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(start_pos, (start_pos + dir - start_pos).normalized, out hit, dist);
        return hit;
    }

    /// <summary>
    /// Same cast as my_ray, but over the full dist.
    /// </summary>
    public virtual RaycastHit my_ray2(Vector3 start_pos, Vector3 dir, float dist)
    {
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * dist, Color.white);
        Debug.DrawRay(start_pos, (start_pos + dir - start_pos).normalized * 0.1f, Color.blue);
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(start_pos, (start_pos + dir - start_pos).normalized, out hit, dist);
        return hit;
    }

    public virtual void pause()
    {
        enabled = false;
    }

    public virtual void play()
    {
        enabled = true;
    }

    public virtual void hp_down(int value)
    {
        // Weapon 3 doubles gun damage (value*4 against value*2). doll_power is set here but
        // never read.
        if (gg_s.draw_weapon != 3)
            hp -= value * 2;
        else
            hp -= value * 4;
        doll_power = 10 + UnityEngine.Random.value * 4;
    }

    public virtual void hp_down_launcher(int value)
    {
        // Launcher hits take three times value.
        hp -= value * 3;
        doll_power = 100;
    }

    public virtual void hp_down_chain(int value)
    {
        // Chain hits take value once.
        hp -= value;
        doll_power = 15 + UnityEngine.Random.value * 5;
    }

    public virtual void chain_shock()
    {
        // Starts 8 steps of push along the gg object's forward direction.
        in_shock = 8;
    }
}

/*
 * Runs the first boss fight once activate is 1. It turns the platform toward gg, raises it, fires
 * shells from the head and handles death once hp reaches its floor. hp is a fraction from 0 to 1
 * that boss1_collider_s lowers each tick. Here it serves both as the death trigger and as the
 * width of the health bar drawn in OnGUI. The counters step and rel and the dead flag order the
 * phases, so each phase starts at a fixed tick and the death block runs once.
 */
using System;
using UnityEngine;

[Serializable]
public class boss1_s : MonoBehaviour
{
    public GameObject end;
    public Texture2D hp_image;
    public Texture2D hp_image1;
    public Texture2D hp_image2;
    float x;
    float y;
    float width;
    float height;
    float x2;
    float x3;
    float y2;
    float width2;
    float height2;
    public GUIStyle font;
    /// <summary>
    /// Health fraction; it starts at 1 and is clamped below at 0.01, which also marks death.
    /// </summary>
    public float hp = 1;
    /// <summary>
    /// Counts active ticks: turning starts after 20, rising after 100 and firing after 200.
    /// </summary>
    int step;
    public GameObject platform;
    gg_s gg_s;
    /// <summary>
    /// Facing angle in degrees, kept by smooth_rotate across calls.
    /// </summary>
    float rot;
    public GameObject shell;
    int rel;
    GameObject head;
    /// <summary>
    /// Set to 1 after the death block, so that block runs only once.
    /// </summary>
    int dead;
    public int activate;
    int i;
    GameObject sound;
    public GameObject sound_exp;

    public virtual void Start()
    {
        // The bar is one third of the screen wide, centred, and 5% from the top, with the side
        // images centred on its ends. For example, a 1200-wide screen gives width 400, x 400,
        // width2 120, x2 340 and x3 740.
        width = Screen.width / 3;
        height = Screen.height * 0.1F;
        x = Screen.width / 2 - width / 2;
        y = Screen.height * 0.05F;
        width2 = Screen.width * 0.1F;
        height2 = Screen.height * 0.13F;
        x2 = Screen.width / 2 - width / 2 - width2 / 2;
        x3 = Screen.width / 2 + width / 2 - width2 / 2;
        y2 = height2 / 4;
        gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
        head = GameObject.Find("boss1_head");
    }

    public virtual void FixedUpdate()
    {
        if (activate == 1)
        {
            if (dead == 0)
            {
                if (step > 20)
                {
                    // Yaw is 90 plus the smoothed angle, worked out in the XZ plane from the boss
                    // to gg.
                    platform.transform.rotation = Quaternion.Euler(-90, 90 + smooth_rotate(new Vector2(transform.position.x, transform.position.z), new Vector2(gg_s.transform.position.x, gg_s.transform.position.z), 16), 0);
                }

                step++;
                if (step > 100)
                {
                    // Raises the platform 0.004 per tick until its local y reaches 0.3, and sets
                    // gg's shake while it moves.
                    if (platform.transform.localPosition.y < 0.3F)
                    {
                        var local_pos=platform.transform.localPosition;
                      local_pos.y += 0.004F;
                      platform.transform.localPosition = local_pos;
                        gg_s.shake = 0.3F;
                    }

                }

                // The clamp makes any hp at or below 0.01 exactly 0.01 in the same tick, so the
                // equality test below catches it.
                if (hp < 0.01F)
                {
                    hp = 0.01F;
                }

                if (step > 200)
                {
                    rel++;
                    // rel counts to 201 and resets, so a volley fires every 201 ticks.
                    if (rel > 200)
                    {
                        rel = 0;
                        // About 90% of volleys are a single shell aimed at gg; the rest are two
                        // shells turned 15 degrees to either side.
                        if (UnityEngine.Random.value > 0.1F)
                        {
                            Instantiate(shell, head.transform.position, Quaternion.LookRotation(gg_s.transform.position - head.transform.position));
                        }

                        else
                        {
                            (Instantiate(shell, head.transform.position, Quaternion.LookRotation(gg_s.transform.position - head.transform.position)) as GameObject).transform.Rotate(0, 15, 0);
                            (Instantiate(shell, head.transform.position, Quaternion.LookRotation(gg_s.transform.position - head.transform.position)) as GameObject).transform.Rotate(0, -15, 0);
                        }

                    }

                }

                if (hp == 0.01F)
                {
                    // The wreck spawns at the end prefab's own position, with the platform's
                    // facing tipped 90 degrees on X.
                    GameObject end_obj = Instantiate(end, end.transform.position, platform.transform.rotation) as GameObject;
                    end_obj.transform.Rotate(90, 0, 0);
                    Destroy(platform.gameObject);
                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
                    // control_point is destroyed inside this loop, so it goes only when at least
                    // one enemy exists.
                    for (i = 0; i < enemies.Length; i++)
                    {
                        Destroy(enemies[i]);
                        Destroy(GameObject.Find("control_point"));
                    }

                    dead = 1;
                    gg_s.shake = 1;
                    // The explosion sound spawns only when the volume is above zero, and it is
                    // removed after one second.
                    if (gg_s.sound_volume > 0)
                    {
                        sound = Instantiate(sound_exp, transform.position, transform.rotation) as GameObject;
                        sound.audio.volume = gg_s.sound_volume;
                        Destroy(sound, 1);
                    }

                }

            }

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

    public virtual void OnGUI()
    {
        if (activate == 1)
        {
            GUI.color = new Color(1, 1, 1, 0.8F);
            // Scales the bar horizontally by hp around its left edge, so hp 0.5 draws a 400-wide
            // bar 200 wide. The matrix is reset before the side images are drawn.
            GUIUtility.ScaleAroundPivot(new Vector2(hp, 1), new Vector2(x, y));
            GUI.DrawTexture(new Rect(x, y, width, height), hp_image);
            GUI.matrix = Matrix4x4.identity;
            GUI.DrawTexture(new Rect(x2, y2, width2, height2), hp_image1);
            GUI.DrawTexture(new Rect(x3, y2, width2, height2), hp_image2);
            GUI.Label(new Rect(x, y, width, height), "<<BOSS>>", font);
        }

    }

    /// <summary>
    /// Turns rot by one step toward pos2. Two probes sit 10 units from pos1 at rot plus and minus
    /// 10 degrees, and rot moves toward the probe nearer pos2. Equal distances leave rot unchanged.
    /// The step is the nose-to-tail distance over rot_speed. Both points lie 30 from pos1, so the
    /// step runs from 0 to 60/rot_speed, which is 3.75 degrees at most for the 16 used above.
    /// </summary>
    public virtual float smooth_rotate(Vector2 pos1, Vector2 pos2, float rot_speed)
    {
        float rad;
        Vector2 left_probe = new Vector2();
        Vector2 right_probe = new Vector2();
        left_probe.x = pos1.x;
        left_probe.y = pos1.y;
        right_probe.x = pos1.x;
        right_probe.y = pos1.y;
        float angle = (Mathf.Atan2(pos2.x - pos1.x, pos2.y - pos1.y) * Mathf.Rad2Deg + 90) * Mathf.Deg2Rad;
        Vector2 nose =  new Vector2();
        nose.x = pos1.x;
        nose.y = pos1.y;
        nose.x = nose.x - Mathf.Cos(angle) * 30;
        nose.y = nose.y + Mathf.Sin(angle) * 30;
        rad = (rot + 10) * Mathf.Deg2Rad;
        left_probe.x = left_probe.x - Mathf.Cos(rad) * 10;
        left_probe.y = left_probe.y + Mathf.Sin(rad) * 10;
        rad = (rot - 10) * Mathf.Deg2Rad;
        right_probe.x = right_probe.x - Mathf.Cos(rad) * 10;
        right_probe.y = right_probe.y + Mathf.Sin(rad) * 10;
        Vector2 tail =  new Vector2();
        tail.x = pos1.x;
        tail.y = pos1.y;
        rad = (rot + 180) * Mathf.Deg2Rad;
        tail.x = tail.x - Mathf.Cos(rad) * 30;
        tail.y = tail.y + Mathf.Sin(rad) * 30;
        float dist1 = Vector2.Distance(left_probe, new Vector2(pos2.x, pos2.y));
        float dist2 = Vector2.Distance(right_probe, new Vector2(pos2.x, pos2.y));
        if (dist1 > dist2)
        {
            rot = rot + Vector2.Distance(nose, tail) / rot_speed;
        }

        if (dist1 < dist2)
        {
            rot = rot - Vector2.Distance(nose, tail) / rot_speed;
        }

        return rot;
    }
}

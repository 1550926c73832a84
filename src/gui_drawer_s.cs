/*
 * Draws the in-game HUD and drives music and scene changes around it. The HUD shows a crosshair, a
 * damage overlay, a pulsing heart with health, the ammo count and a weapon icon. It also shows
 * banners for death, pause, level completion and timed messages. Player state comes from the gg_s
 * component on the object named gg, and weapon readiness from weapon_box; both are looked up once
 * in Start. FixedUpdate advances every timer and fade at a fixed step, Update handles Escape and
 * the pause keys, and OnGUI paints what those values describe.
 */
using UnityEngine;
[System.Serializable]
public class gui_drawer_s : MonoBehaviour
{
    public Texture2D black_image;
    public GUIStyle font;
    public GUIStyle font2;
    public GUIStyle font3;
    public GUIStyle font4;
    public Texture2D sight;
    public Texture2D blood_screen;
    public Texture2D heart;
    public Texture2D heart_panel;
    public Texture2D bullet_image;
    private float heart_scale;
    private float heart_width;
    private float heart_height;
    private float heart_panel_width;
    private float heart_panel_height;
    private float bullet_width;
    private float bullet_height;
    private float bullet_x;
    private float bullet_y;
    private float heart_x;
    private float heart_y;
    private float sight_width;
    private float sight_height;
    private float sight_angle;
    public float sight_scale;
    private gg_s my_gg_s;
    private float blood_screen_time;
    private float pre_hp;
    public Texture2D weapon1_ico;
    public Texture2D weapon2_ico;
    public Texture2D weapon3_ico;
    public Texture2D weapon4_ico;
    private float weapon_ico_width;
    private float weapon_ico_height;
    private float weapon_ico_x;
    private float weapon_ico_y;
    private float weapon_ico_alpha;
    private int pre_weapon;
    private weapon_anim_s my_weapon_anim_s;
    private int dead_time;
    private float text_time;
    private string my_text;
    public int level_complete;
    public int complete_time;
    private float black_alpha_end;
    private float black_alpha_start;
    private int esc_pause;
    private AudioClip my_clip;
    public AudioClip mus1;
    public AudioClip mus2;
    public AudioClip mus3;
    public AudioClip mus4;
    public AudioClip mus5;
    public AudioClip mus6;
    public int mus_enabled;
    private float music_volume;
    public GameObject background_music;
    public int to_scene;
    /// <summary>
    /// Sizes are taken from the screen when the object is constructed, using integer division. At
    /// 1920 wide, the heart is 160 pixels and its panel 240. Nothing recomputes them afterwards.
    /// </summary>
    public gui_drawer_s()
    {
        heart_scale = 1f;
        heart_width = Screen.width / 12;
        heart_height = heart_width;
        heart_panel_width = Screen.width / 8;
        heart_panel_height = heart_panel_width;
        bullet_width = Screen.width / 25;
        bullet_height = Screen.height / 7;
        bullet_x = Screen.width - bullet_width;
        bullet_y = Screen.height - bullet_height;
        heart_x = heart_width / 4;
        heart_y = Screen.height - heart_height * 1.6f;
        sight_width = 40;
        sight_height = 40;
        sight_scale = 1;
        pre_hp = 100;
        weapon_ico_width = Screen.width / 5;
        weapon_ico_height = weapon_ico_width / 2;
        weapon_ico_x = Screen.width - weapon_ico_width;
        weapon_ico_alpha = 1f;
        text_time = 1f;
        black_alpha_start = 1f;
    }
    public virtual void Start()
    {
        // Start throws if either named object is missing, because Find's result is used directly.
        my_gg_s = GameObject.Find("gg").GetComponent("gg_s") as gg_s;
        my_weapon_anim_s = GameObject.Find("weapon_box").GetComponent("weapon_anim_s") as weapon_anim_s;
        music_volume = UnityScript.Lang.UnityBuiltins.parseFloat(PlayerPrefs.GetString("music"));
    }
    public virtual void FixedUpdate()
    {
        // The crosshair eases back toward 1 by a fifteenth of the remaining gap each step; for
        // example, 2.5 becomes 2.4. It stops just above 1.01 rather than reaching 1.
        if (sight_scale > 1.01f)
        {
            sight_scale = sight_scale + (1 - sight_scale) / 15;
        }
        // Above 30 hp the blood overlay fades to nothing. At 30 hp or below it only fades to 0.5,
        // so it stays half visible at low health.
        if (my_gg_s.hp > 30)
        {
            if (blood_screen_time > 0)
            {
                blood_screen_time = blood_screen_time - 0.01f;
            }
        }
        else
        {
            if (blood_screen_time > 0.5f)
            {
                blood_screen_time = blood_screen_time - 0.005f;
            }
        }
        if (my_gg_s.hp <= 0)
        {
            blood_screen_time = 1f;
        }
        // Any drop in hp since the last step resets the overlay to full opacity, as death does.
        // pre_hp starts at 100.
        if (pre_hp > my_gg_s.hp)
        {
            blood_screen_time = 1f;
        }
        pre_hp = my_gg_s.hp;
        if (my_gg_s.hp > 0)
        {
            // The heart grows each step and snaps back to 1 once it passes 1.2, which draws as a
            // repeating beat.
            heart_scale = heart_scale + 0.005f + (100 - my_gg_s.hp) / 7000;
            if (heart_scale > 1.2f)
            {
                heart_scale = 1f;
            }
        }
        // While the weapon is not ready, the icon is held at 0.8 opacity. Once it is ready, the
        // icon fades by 0.01 per step.
        if (my_weapon_anim_s.ready == 0)
        {
            weapon_ico_alpha = 0.8f;
        }
        pre_weapon = my_gg_s.to_weapon;
        if (weapon_ico_alpha > 0)
        {
            weapon_ico_alpha = weapon_ico_alpha - 0.01f;
        }
        if (my_gg_s.dead == 1)
        {
            dead_time++;
        }
        // After more than 100 steps dead, Enter and R both load the scene named from
        // curr_cemetery. Enter sets now_loading first, while R restores normal time scale first.
        if (dead_time > 100)
        {
            if (Input.GetKeyDown("return"))
            {
                PlayerPrefs.SetString("now_loading", "1");
                Application.LoadLevel("scene" + my_gg_s.curr_cemetery.ToString());
            }
            if (Input.GetKeyDown("r"))
            {
                Time.timeScale = 1f;
                Application.LoadLevel("scene" + my_gg_s.curr_cemetery);
            }
        }
        // The black screen fades in from full black during the first 100 units of game_time.
        if (my_gg_s.game_time < 100)
        {
            black_alpha_start = black_alpha_start - 0.01f;
        }
        // The banner text doubles as a music switch. While it reads "CONTROL POINT", one of six
        // tracks is picked once, started if music is on, and faded in. "ROOM CLEAR" allows a new
        // pick and fades the track out.
        if (my_text == "CONTROL POINT")
        {
            if (mus_enabled == 0)
            {
                mus_enabled = 1;
                // Random.value lies in 0..1, so Ceil usually gives 1 to 6; for example, 0.42 * 6 =
                // 2.52 gives 3. A value of exactly 0 gives 0, which matches no branch and keeps
                // the previous clip.
                int rand = (int)Mathf.Ceil(Random.value * 6);
                if (rand == 1)
                {
                    my_clip = mus1;
                }
                if (rand == 2)
                {
                    my_clip = mus2;
                }
                if (rand == 3)
                {
                    my_clip = mus3;
                }
                if (rand == 4)
                {
                    my_clip = mus4;
                }
                if (rand == 5)
                {
                    my_clip = mus5;
                }
                if (rand == 6)
                {
                    my_clip = mus6;
                }
                audio.clip = my_clip;
                if (music_volume > 0)
                {
                    audio.Play();
                }
            }
            if (audio.volume < music_volume)
            {
                audio.volume = audio.volume + 0.01f;
            }
        }
        if (my_text == "ROOM CLEAR")
        {
            mus_enabled = 0;
            if (audio.volume > 0)
            {
                audio.volume = audio.volume - 0.01f;
            }
        }
        // Background music cross-fades against the combat track. It rises toward the setting while
        // no track is chosen and sinks to silence while one is. With the music setting at 0 it is
        // left alone.
        if (music_volume > 0)
        {
            if (mus_enabled == 0)
            {
                if (background_music.audio.volume < music_volume)
                {
                    background_music.audio.volume = background_music.audio.volume + 0.01f;
                }
            }
            else
            {
                if (background_music.audio.volume > 0)
                {
                    background_music.audio.volume = background_music.audio.volume - 0.01f;
                }
            }
        }
        // After completion, the banner appears at once and the black overlay is drawn from step
        // 101. From step 201 the overlay's alpha starts rising, and about 100 steps later it
        // passes 1 and the next scene loads. A to_scene of 4 loads end_scene instead.
        if (level_complete == 1)
        {
            complete_time++;
            if (complete_time > 200)
            {
                black_alpha_end = black_alpha_end + 0.01f;
                if (black_alpha_end > 1)
                {
                    if (to_scene == 4)
                        Application.LoadLevel("end_scene");
                    else
                        Application.LoadLevel("scene" + to_scene.ToString());
                }
            }
        }
    }
    /// <summary>
    /// While the player is alive, Escape toggles pause by setting the time scale to 0. FixedUpdate
    /// does not run at time scale 0, so every fade and timer in it stops. While paused, Y returns
    /// to the menu and N resumes. Once the player is dead, Escape goes straight to the menu.
    /// </summary>
    public virtual void Update()
    {
        if (my_gg_s.hp > 0)
        {
            if (Input.GetKeyDown("escape"))
            {
                if (Time.timeScale != 0)
                {
                    Time.timeScale = 0f;
                    esc_pause = 1;
                }
                else
                {
                    Time.timeScale = 1f;
                    esc_pause = 0;
                }
            }
            if (esc_pause == 1)
            {
                if (Input.GetKeyDown("y"))
                {
                    Time.timeScale = 1f;
                    Application.LoadLevel("menu");
                }
                if (Input.GetKeyDown("n"))
                {
                    Time.timeScale = 1f;
                    esc_pause = 0;
                }
            }
        }
        else
        {
            if (Input.GetKeyDown("escape"))
            {
                Time.timeScale = 1f;
                Application.LoadLevel("menu");
            }
        }
    }
    /// <summary>
    /// Disabling the component stops Update, FixedUpdate and OnGUI together, so the HUD also stops
    /// being drawn.
    /// </summary>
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
        // The crosshair scale is capped here, at draw time, so any larger value is shown as 3.
        if (sight_scale > 3)
        {
            sight_scale = 3;
        }
        float center_x = Screen.width / 2;
        float center_y = Screen.height / 2;
        GUIUtility.ScaleAroundPivot(new Vector2(sight_scale, sight_scale), new Vector2(center_x, center_y));
        GUIUtility.RotateAroundPivot(sight_angle, new Vector2(Screen.width / 2 - sight_width / 2, Screen.height / 2 - sight_height / 2));
        GUI.DrawTexture(new Rect(Screen.width / 2 - sight_width / 2, Screen.height / 2 - sight_height / 2, sight_width, sight_height), sight);
        // Resetting the matrix keeps the crosshair's transform from carrying into the rest of the
        // HUD.
        GUI.matrix = Matrix4x4.identity;
        if (blood_screen_time > 0)
        {
            GUI.color = new Color(1, 1, 1, blood_screen_time);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blood_screen);
            GUI.color = new Color(1, 1, 1, 1);
        }
        // Green and blue are tinted by hp/100, so the panel and heart are drawn untinted at 100 hp
        // and lean red below it.
        GUI.color = new Color(1, my_gg_s.hp / 100, my_gg_s.hp / 100, 1);
        GUI.DrawTexture(new Rect(0, Screen.height - heart_panel_height * 1.3f, heart_panel_width, heart_panel_height), heart_panel);
        center_x = heart_x + heart_width / 2;
        center_y = heart_y + heart_height / 2;
        // The heart's scale is left on the matrix until the reset below, so the heart_panel drawn
        // right after it in this block is scaled too.
        GUIUtility.ScaleAroundPivot(new Vector2(heart_scale, heart_scale), new Vector2(center_x, center_y));
        GUI.DrawTexture(new Rect(heart_x, heart_y, heart_width, heart_height), heart);
        GUI.color = new Color(1, 1, 1, 1);
        GUI.matrix = Matrix4x4.identity;
        GUI.color = new Color(1, 1, 1, 0.2f);
        GUI.DrawTexture(new Rect(0, Screen.height - heart_panel_height, heart_panel_width, heart_panel_height), heart_panel);
        GUI.color = new Color(1, 1, 1, 1);
        GUI.DrawTexture(new Rect(bullet_x, bullet_y, bullet_width, bullet_height), bullet_image);
        // Each label is drawn twice, first with font2 and then with font on top. The ammo shown is
        // the all_ammo entry for the current weapon.
        GUI.Label(new Rect(0, 0, Screen.width * 0.96f, Screen.height), my_gg_s.all_ammo[my_gg_s.to_weapon].ToString(), font2);
        GUI.Label(new Rect(0, 0, Screen.width * 0.96f, Screen.height), my_gg_s.all_ammo[my_gg_s.to_weapon].ToString(), font);
        if (my_gg_s.hp > 0)
        {
            GUI.Label(new Rect(0, 0, Screen.width * 0.09f, Screen.height), my_gg_s.hp.ToString(), font2);
            GUI.Label(new Rect(0, 0, Screen.width * 0.09f, Screen.height), my_gg_s.hp.ToString(), font);
        }
        if (my_gg_s.hp <= 0)
        {
            GUI.Label(new Rect(0, 0, Screen.width * 0.11f, Screen.height), "dead", font2);
            GUI.Label(new Rect(0, 0, Screen.width * 0.11f, Screen.height), "dead", font);
        }
        if (weapon_ico_alpha > 0)
        {
            GUI.color = new Color(1, 1, 1, weapon_ico_alpha);
            // Only weapons 1 to 4 have icons; any other index draws nothing here.
            if (my_gg_s.to_weapon == 1)
            {
                GUI.DrawTexture(new Rect(weapon_ico_x, weapon_ico_y, weapon_ico_width, weapon_ico_height), weapon1_ico);
            }
            if (my_gg_s.to_weapon == 2)
            {
                GUI.DrawTexture(new Rect(weapon_ico_x, weapon_ico_y, weapon_ico_width, weapon_ico_height), weapon2_ico);
            }
            if (my_gg_s.to_weapon == 3)
            {
                GUI.DrawTexture(new Rect(weapon_ico_x, weapon_ico_y, weapon_ico_width, weapon_ico_height), weapon3_ico);
            }
            if (my_gg_s.to_weapon == 4)
            {
                GUI.DrawTexture(new Rect(weapon_ico_x, weapon_ico_y, weapon_ico_width, weapon_ico_height), weapon4_ico);
            }
            GUI.color = new Color(1, 1, 1, 1);
        }
        if (dead_time > 100)
        {
            string text = "YOU ARE DEAD\n\n\n press Enter for loading the control point\n\n press Esc for exit to menu\npress R to restart the level";
            // The first copy jitters up to 5 pixels each way on every GUI call for a shaking
            // effect, under a steady copy drawn with font4.
            GUI.Label(new Rect(-5 + Random.value * 10, -5 + Random.value * 10, Screen.width, Screen.height), text, font3);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text, font4);
        }
        if (text_time > 0)
        {
            // This fade steps in OnGUI, once per GUI call, not in FixedUpdate. show_text sets the
            // value to 2, so the alpha starts above 1, and about 200 decrements pass before it
            // drops below 1.
            text_time -= 0.005f;
            GUI.color = new Color(1, 1, 1, text_time);
            GUI.Label(new Rect(-5 + Random.value * 10, -5 + Random.value * 10, Screen.width, Screen.height), my_text, font3);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), my_text, font4);
            GUI.color = new Color(1, 1, 1, 1);
        }
        if (complete_time > 0)
        {
            string text = "LEVEL COMPLETE";
            GUI.Label(new Rect(-5 + Random.value * 10, -5 + Random.value * 10, Screen.width, Screen.height), text, font3);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text, font4);
        }
        // The black overlay is drawn from 100 steps, but its alpha only starts rising at 200, so
        // it stays invisible until then.
        if (complete_time > 100)
        {
            GUI.color = new Color(1, 1, 1, black_alpha_end);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_image);
            GUI.color = new Color(1, 1, 1, 1);
        }
        // This overlay uses black_alpha_start, which FixedUpdate lowers during the same game_time
        // window.
        if (my_gg_s.game_time < 100)
        {
            GUI.color = new Color(1, 1, 1, black_alpha_start);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_image);
            GUI.color = new Color(1, 1, 1, 1);
        }
        if (esc_pause == 1)
        {
            // The pause prompt's keys are handled in Update.
            string text = "RETURN TO MENU? \n y/n";
            GUI.Label(new Rect(-5 + Random.value * 10, -5 + Random.value * 10, Screen.width, Screen.height), text, font3);
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text, font4);
        }
    }
    /// <summary>
    /// The text is also compared in FixedUpdate, so the exact strings "CONTROL POINT" and "ROOM
    /// CLEAR" start and stop the combat music.
    /// </summary>
    public virtual void show_text(string text)
    {
        text_time = 2f;
        my_text = text;
    }
}

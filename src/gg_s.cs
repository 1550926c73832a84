/*
 * Drives a first-person player: movement, gravity and jumping, mouse look, camera shake, weapon
 * selection and firing, pickups, health and a death camera. Start reads settings from PlayerPrefs,
 * optionally restores a saved game, and finds scene objects by name. Update handles weapon
 * switching and looking around. FixedUpdate does the rest on each physics step. Weapon changes are
 * a handshake with weapon_anim_s: a request sets to_weapon and y_mode "down", and when that script
 * reports in_down==1, FixedUpdate copies to_weapon into draw_weapon and raises the weapon again.
 * The bullet_ray field carries one ray's hit from my_ray_bullet into the spread of the next shot
 * and into damage_to_enemy.
 */
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class gg_s : MonoBehaviour
{
	/// <summary>
	/// Counts physics steps. It goes up on every FixedUpdate, even while dead or frozen.
	/// </summary>
	public int game_time = 0;
	
	public GameObject box;
	public GameObject hole1;
	public GameObject rocket;
	public GameObject spike;
	public GameObject launcher_flare;
	public GameObject launcher_flare2;
	public GameObject beryl_flare;
	
	public GameObject beryl_smoke;
	public GameObject gun_smoke2;
	public GameObject gun_smoke;
	
	[HideInInspector]
	public GameObject my_camera;
	
	/// <summary>
	/// Starts at 4 but FixedUpdate sets it to 6 after building the first step's movement, so only
	/// that first step moves at 4.
	/// </summary>
	float speed=4;
	/// <summary>
	/// Base look sensitivity. Update multiplies it by 2 and by mouse_sens.
	/// </summary>
	float sens=5;
	
	/// <summary>
	/// Yaw in degrees. rot_y below is pitch, kept within -60..60 in both Update and FixedUpdate.
	/// </summary>
	public float rot_x=180;
	public float rot_y;
	
	Vector3 move_dir;
	
	RaycastHit ground_ray;
	RaycastHit up_ray;
	/// <summary>
	/// fall_speed grows by 0.2 per step while nothing is within 0.6 units below. jump_power is 4
	/// while space is held and 0 otherwise.
	/// </summary>
	float fall_speed;
	float jump_power;
	
	[HideInInspector]
	public int draw_weapon;
	
	public int to_weapon;
	
	public GameObject blood_ef;
	
	Component[] weapon1_parts;
	Component[] weapon2_parts;
	Component[] weapon3_parts;
	Component[] weapon4_parts;
	Component[] weapon5_parts;
	
	GameObject machinegun_point;
	GameObject weapon2_point;
	GameObject weapon3_point1;
	GameObject weapon3_point2;
	GameObject weapon4_point;
	
	GameObject weapon_box;
	
	weapon_anim_s weapon_anim_s;
	
	/// <summary>
	/// A shared loop index field, used by loops in Update, FixedUpdate, hide_all_weapons and
	/// OnCollisionEnter.
	/// </summary>
	int i;
	/// <summary>
	/// Counts live physics steps since the last shot. Each weapon compares it with its own delay
	/// and sets it back to 0 when it fires.
	/// </summary>
	int rel;
	
	RaycastHit bullet_ray;
	
	gui_drawer_s gui_s;
	
	public GameObject flare_gun;
	
	GameObject machinegun_muzzle;
	
	/// <summary>
	/// Degrees the muzzle turns per step. It also sets the machine-gun fire delay.
	/// </summary>
	float machinegun_spin=0;
	
	/// <summary>
	/// Camera jitter amplitude. It loses 0.01 per step until it is no longer positive.
	/// </summary>
	public float shake;
	
	public float hp=100;
	
	int total_weapons=4;
	
	/// <summary>
	/// Both arrays are indexed 1..total_weapons, and slot 0 is not used by the switching code. An
	/// earned flag of 1 means the weapon can be selected.
	/// </summary>
	public int[] all_weapons_earned;
	public int[] all_ammo;
	
	/// <summary>
	/// Nonzero dead or freeze stops movement, firing and mouse look.
	/// </summary>
	public int dead=0;
	
	public int freeze;
	
	public int curr_cemetery=0;
	
	public GameObject sound_bullet1;
	public GameObject sound_bullet2;
	public GameObject sound_ammo;
	public GameObject sound_rocket;
	
	public int sound_enabled;
	public int music_enabled;
	
	float w_box_x;
	float w_box_y;
	float w_box_z;
	
	/// <summary>
	/// 0 means idle. A hand swing makes it 1, each step adds 1, and the hit check runs once it
	/// passes 30.
	/// </summary>
	int chain_step;
	RaycastHit chain_ray1;
	RaycastHit chain_ray2;
	RaycastHit chain_ray3;
	
	GameObject shotgun_point;
	
	GameObject my_camera2;
	
	public float sound_volume;
	
	GameObject sound;
	
	public GameObject sound_shotgun;
	public GameObject sound_chain;
	public GameObject sound_step;
	
	/// <summary>
	/// Counts only steps with movement input. A step sound plays every 22 of them.
	/// </summary>
	int sound_step_rel=0;
	
	float mouse_sens=1.0f;
	
	/// <summary>
	/// Counts presses of "j". From the 11th press on, health and every weapon and ammo slot are
	/// refilled on each step.
	/// </summary>
	int god_mode=0;
	
	/// <summary>
	/// Arrays get total_weapons+1 entries so that indices 1..4 match the weapon numbers.
	/// </summary>
	public gg_s()
	{
		all_weapons_earned=new int[total_weapons+1];
		all_ammo=new int[total_weapons+1];
	}
	
	public virtual void  Start ()
	{
		
		// Settings are stored as strings and parsed into floats.
		sound_volume=UnityBuiltins.parseFloat(PlayerPrefs.GetString("sound"));
		mouse_sens=UnityBuiltins.parseFloat(PlayerPrefs.GetString("mouse"));
		
		my_camera=GameObject.Find("camera");
		my_camera2=GameObject.Find("camera2");
		
		// Each weapon's renderers are collected once here. The show and hide loops only toggle
		// their enabled flags.
		weapon1_parts=GameObject.Find("weapon1").GetComponentsInChildren(typeof(Renderer));
		weapon2_parts=GameObject.Find("weapon2").GetComponentsInChildren(typeof(Renderer));
		weapon3_parts=GameObject.Find("weapon3").GetComponentsInChildren(typeof(Renderer));
		weapon4_parts=GameObject.Find("weapon4").GetComponentsInChildren(typeof(Renderer));
		weapon_box=GameObject.Find("weapon_box");
		weapon_anim_s=GameObject.Find("weapon_box").GetComponent("weapon_anim_s") as weapon_anim_s;
		
		gui_s=GameObject.Find("gui_drawer").GetComponent("gui_drawer_s") as gui_drawer_s;
		
		machinegun_muzzle=GameObject.Find("muzzle");
		
		machinegun_point=GameObject.Find("machinegun_point");
		
		weapon2_point=GameObject.Find("weapon2_point");
		
		weapon3_point1=GameObject.Find("weapon3_point1");
		weapon3_point2=GameObject.Find("weapon3_point2");
		
		weapon4_point=GameObject.Find("weapon4_point");
		
		shotgun_point=GameObject.Find("shotgun_point");
		
		// A fresh game earns only weapon 1. That weapon never checks or spends ammo.
		all_weapons_earned[1]=1;
		all_ammo[1]=0;
		
		to_weapon=1;
		
		// Lowering first means the first finished lowering animation draws to_weapon.
		weapon_anim_s.y_mode="down";
		
		// A saved game is restored only when "now_loading" parses to 1. Setting it back to "0"
		// makes the restore happen once.
		if(PlayerPrefs.GetString("now_loading")!=string.Empty && UnityBuiltins.parseFloat(PlayerPrefs.GetString("now_loading"))==1)
		{
			PlayerPrefs.SetString("now_loading","0");
			
			//place player's values
			Vector3 pos=transform.position;
			// The position is a struct, so each axis is changed on a copy and written back to
			// transform.position.
			pos.x=UnityBuiltins.parseFloat(PlayerPrefs.GetString("x"));
			transform.position=pos;
			pos=transform.position;
			pos.y=UnityBuiltins.parseFloat(PlayerPrefs.GetString("y"));
			transform.position=pos;
			pos=transform.position;
			pos.z=UnityBuiltins.parseFloat(PlayerPrefs.GetString("z"));
			transform.position=pos;
			
			all_weapons_earned[1]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("weap1_earned"));
			all_weapons_earned[2]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("weap2_earned"));
			all_weapons_earned[3]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("weap3_earned"));
			all_weapons_earned[4]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("weap4_earned"));
			
			all_ammo[1]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("ammo1"));
			all_ammo[2]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("ammo2"));
			all_ammo[3]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("ammo3"));
			all_ammo[4]=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("ammo4"));
			
			to_weapon=(int)UnityBuiltins.parseFloat(PlayerPrefs.GetString("to_weapon"));
			weapon_anim_s.y_mode="down";
			
			rot_x=UnityBuiltins.parseFloat(PlayerPrefs.GetString("rot_x"));
			
			//delete the 1st wallset
			wall_set_s wall_set_s1=GameObject.Find(PlayerPrefs.GetString("room")).GetComponent("wall_set_s") as wall_set_s;
			Destroy(wall_set_s1);
			
			Destroy(GameObject.Find("wall_set1"));
			
			// The last character of the room name is parsed as a number. For a name ending in "3",
			// 3>2, so wall_set2 is destroyed as well.
			if(UnityBuiltins.parseFloat(PlayerPrefs.GetString("room").Substring(PlayerPrefs.GetString("room").Length-1,1))>2)
			Destroy(GameObject.Find("wall_set2"));
		}
	}
	
	
	public virtual void  FixedUpdate ()
	{
		game_time++;

		if ((dead==0) && (freeze==0))
		{
			
		 // Every weapon is hidden and then only draw_weapon's parts are shown again, so one weapon
		 // is visible at a time.
		 hide_all_weapons();	
			
		// The lock is set again on every step, so a release by Escape or right click lasts only
		// until the next step.
		Screen.lockCursor=true;
		
		if (Input.GetKeyDown ("escape") || Input.GetMouseButtonDown (1)) {
			Screen.lockCursor=false;
		}
		
	
		// The lowering animation has finished: switch to the requested weapon, raise it, and pick
		// its animation set.
		if (weapon_anim_s.in_down==1)
		{
		 draw_weapon=to_weapon;
		weapon_anim_s.y_mode="up"; 
		
			 
		
		if (draw_weapon==1) weapon_anim_s.anim_for_weapon="hand";	
		if (draw_weapon==2) weapon_anim_s.anim_for_weapon="machinegun";	
		if (draw_weapon==3) weapon_anim_s.anim_for_weapon="shotgun";	
		if (draw_weapon==4) weapon_anim_s.anim_for_weapon="cannon";	
		
		}
		if (draw_weapon==1)
			for (i=0; i<weapon1_parts.Length; i++)
			{
			weapon1_parts[i].renderer.enabled=true;
			}
			
		
		if (draw_weapon==2)
		for (i=0; i<weapon2_parts.Length; i++)
		{
			weapon2_parts[i].renderer.enabled=true;
		}
		
		if (draw_weapon==3)
			for (i=0; i<weapon3_parts.Length; i++)
		{
			weapon3_parts[i].renderer.enabled=true;
		}	
		
		if (draw_weapon==4)
			for (i=0; i<weapon4_parts.Length; i++)
		{
			weapon4_parts[i].renderer.enabled=true;
		}
		
		rel++;
		
		
		
		if (Input.GetMouseButton(0))
		{
			if (weapon_anim_s.ready==1)
			{
			// Weapon 1 swings at most once per 5 steps (rel>4), and only when whip_step is 0.
			// Damage is not dealt here; chain_step times the hit about 30 steps later.
			if (draw_weapon==1)
			{
			machinegun_spin=0;
				
			if (rel>4 && weapon_anim_s.whip_step==0)
			{
			rel=0;
			
			weapon_anim_s.shot_anim_start=1;
				
			chain_step++;
			
			if (sound_volume>0)
			{
			sound=(GameObject)Instantiate(sound_chain,transform.position,transform.rotation);
			sound.audio.volume=sound_volume;
			
			// Parenting keeps the sound at the player as it moves. It is removed after 3 seconds.
			sound.transform.parent=transform;
			Destroy(sound,3);
			}
			
			}
			
			}
			
			
	    if (draw_weapon==2 && all_ammo[2]>0)
		{
			
			// machinegun_spin is the machine-gun spin-up, growing 0.3 per firing step up to 20. The
			// table below turns it into the step delay: 7 below 5, down to 3 above 18. Values of
			// exactly 5 leave delay at 0.
			if (machinegun_spin<20) machinegun_spin+=0.3f;
		
		// Example: holding fire from spin 0, the first pass has spin 0.3, so delay is 7 and a shot
		// needs rel>7. About 60 steps later spin is near 18.3, the delay is 3, and a shot comes
		// every 4th step.
		int delay=0;
		
		if (machinegun_spin<5) delay=7;
		if (machinegun_spin>5) delay=6;
		if (machinegun_spin>8) delay=6;
		if (machinegun_spin>10) delay=5;
		if (machinegun_spin>12) delay=5;
		if (machinegun_spin>14) delay=4;
		if (machinegun_spin>16) delay=4;
		if (machinegun_spin>18) delay=3;
		
		if (rel>delay)
		{
			rel=0;
			
			// Each shot spends one round, kicks the camera, spawns muzzle effects under the
			// camera, casts one 100-unit ray and widens the sight by 0.4.
			all_ammo[2]=all_ammo[2]-1;
			
			shake=0.1f;
			
			weapon_anim_s.shot_anim_start=1;
			
			((GameObject)Instantiate(flare_gun,machinegun_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;
			((GameObject)Instantiate(gun_smoke,machinegun_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;

			// get_bullet_pos reads bullet_ray.distance before it is overwritten, so the spread
			// scales with how far the previous ray hit.
			bullet_ray=my_ray_bullet(get_bullet_pos(),my_camera.transform.forward,100);
			
			damage_to_enemy("machinegun");
			
			gui_s.sight_scale=gui_s.sight_scale+0.4f;
			
			if (sound_volume>0)
			{
			sound=(GameObject)Instantiate(sound_bullet2,transform.position,transform.rotation);
			sound.audio.volume=sound_volume;
			Destroy(sound,1); 
			}
			
		}
		}
			
		
		
		// Weapon 3 fires at most once per 46 steps (rel>45) for one round, and resets the
		// machine-gun spin-up.
		if (draw_weapon==3 && all_ammo[3]>0)
		{
			
			machinegun_spin=0;
				
			if (rel>45)
			{
			rel=0;
			
			all_ammo[3]=all_ammo[3]-1;
			
			weapon_anim_s.shot_anim_start=1;
			weapon_anim_s.shotgun_step=0;
			

				
			gui_s.sight_scale=gui_s.sight_scale+0.3f;
			
			GameObject flare=(GameObject)Instantiate(flare_gun,shotgun_point.transform.position,my_camera.transform.rotation);		
			flare.transform.parent=my_camera.transform;
			
			flare.SendMessage("grow");
			
			for (i=0; i<5; i++)
			{
			((GameObject)Instantiate(gun_smoke,shotgun_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;
			}
			
			// Ten pellets. Each one casts its own ray and calls damage_to_enemy, so one blast can
			// hit an enemy up to ten times. Each pellet's spread uses the distance of the pellet
			// before it.
			for (i=0; i<10; i++)
			{
				
			((GameObject)Instantiate(gun_smoke,shotgun_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;
			bullet_ray=my_ray_bullet(get_bullet_pos2(),my_camera.transform.forward,100);
			
			damage_to_enemy("shotgun");
			}
			

			shake=0.16f;
			
			if (sound_volume>0)
			{
			sound=(GameObject)Instantiate(sound_shotgun,transform.position,transform.rotation);
   		    sound.audio.volume=sound_volume;
			Destroy(sound,1); 
			}
			
			}
		}
			
		
		
		if (draw_weapon==4 && all_ammo[4]>0)
		{
			
		// Weapon 4 is not limited by rel. It fires whenever weapon_anim_s has cleared
		// shot_anim_start, so its rate follows that animation.
		if (weapon_anim_s.shot_anim_start==0)
		{
			machinegun_spin=0;
				
			
			
			all_ammo[4]=all_ammo[4]-1;
			weapon_anim_s.shot_anim_start=1;
			
			GameObject smoke;
			
			for (i=0; i<10; i++)
			{
			 smoke=(GameObject)Instantiate(gun_smoke2,weapon4_point.transform.position,my_camera.transform.rotation);		
			smoke.transform.parent=my_camera.transform;
			
			// Moving back 0.2 and then forward by a random 0..0.4 on each axis scatters every puff
			// within ±0.2 of the barrel point, in camera space.
			smoke.transform.localPosition=smoke.transform.localPosition-new Vector3(0.2f,0.2f,0.2f);
			
			smoke.transform.localPosition=smoke.transform.localPosition+new Vector3(Random.value*0.4f,Random.value*0.4f,Random.value*0.4f);	
			}
			
			 ((GameObject)Instantiate(launcher_flare,weapon4_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;
			
			((GameObject)Instantiate(launcher_flare2,weapon4_point.transform.position,my_camera.transform.rotation)).transform.parent=my_camera.transform;
			
			// The rocket is not parented to the camera, so it moves on its own after spawning.
			Instantiate(rocket,weapon4_point.transform.position,my_camera.transform.rotation);	
			
			if (sound_volume>0)
			{
			sound=(GameObject)Instantiate(sound_rocket,transform.position,transform.rotation);
			sound.audio.volume=sound_volume;
			Destroy(sound,1); 
			}

			}
			
		}
		}
		}
		else
		{
			// With fire released, spin falls by 0.5 per step, so a full spin of 20 winds down in
			// 40 steps.
			if (machinegun_spin>0)
			{
			machinegun_spin-=0.5f;
			
			if (machinegun_spin<0) machinegun_spin=0;
			}
		}
		
		
		machinegun_muzzle.transform.Rotate(0,0,machinegun_spin);
		
		
		////////////////////////////////////////////////////////////////////////////
		
		my_camera.transform.position=transform.position;
		
		Vector3 cam_pos=my_camera.transform.position;
		cam_pos.y=cam_pos.y+1;
		my_camera.transform.position=cam_pos;
		
		// shake drops before it is used, so a machine-gun shake of 0.1 gives jitter of 0.09 down
		// to 0. Each axis moves by -shake plus a random 0..2*shake, which stays within ±shake.
		if (shake>0)
		{
			shake-=0.01f;
			
			cam_pos=my_camera.transform.position;
			cam_pos.y=cam_pos.y-shake;
			my_camera.transform.position=cam_pos;
			
		cam_pos=my_camera.transform.position;
		cam_pos.y=cam_pos.y+Random.value*(shake*2);
		my_camera.transform.position=cam_pos;
		
			
		cam_pos=my_camera.transform.position;
		cam_pos.x=cam_pos.x-shake;
		my_camera.transform.position=cam_pos;
			
		cam_pos=my_camera.transform.position;
		cam_pos.x=cam_pos.x+Random.value*(shake*2);
		my_camera.transform.position=cam_pos;
			
		}
		
		// Three short rays go forward (2.5 units), slightly left and further right (2.0 units). A
		// later enemy hit replaces an earlier one, so the rays take priority 3, then 2, then 1,
		// and only one enemy gets the shock and 50 damage.
		if (chain_step>0)
		{
			chain_step++;
			if (chain_step>30)
			{
			chain_step=0;
			
			RaycastHit ray=new RaycastHit();
			
			chain_ray1=my_ray(my_camera.transform.position, my_camera.transform.forward,2.5f);
			chain_ray2=my_ray(my_camera.transform.position, my_camera.transform.forward-my_camera.transform.right/5,2.0f);
			chain_ray3=my_ray(my_camera.transform.position, my_camera.transform.forward+my_camera.transform.right/2,2.0f);
			
			if (chain_ray1.collider!=null)
			if (chain_ray1.collider.gameObject.tag=="enemy") ray=chain_ray1;
			if (chain_ray2.collider!=null)
			if (chain_ray2.collider.gameObject.tag=="enemy") ray=chain_ray2;
			if (chain_ray3.collider!=null)
			if (chain_ray3.collider.gameObject.tag=="enemy") ray=chain_ray3;
			
			if (ray.collider!=null)
			{
			 ray.collider.gameObject.SendMessage("chain_shock");
			 ray.collider.gameObject.SendMessage("hp_down_chain",50);	
			}
			
			}
		}
		
		// Recoil from damage_to_enemy can push rot_y past the limit between Update calls, so it is
		// clamped again before use.
		if (rot_y>60) rot_y=60;
		if (rot_y<-60) rot_y=-60;
		
		
		// Weapon sway: horizontal mouse motion tilts the weapon box toward ±20 degrees, and
		// vertical motion toward ±30. The blend factor is the axis value over 50, or over 100 for
		// weapon 4. Example: Mouse X 0.5 gives 0.01, or 0.005 for weapon 4. With no motion the box
		// eases back to neutral at 0.02 per step.
		if (weapon_anim_s.y_mode=="up")
		{
		w_box_x=weapon_box.transform.localRotation.eulerAngles.x;
		w_box_y=weapon_box.transform.localRotation.eulerAngles.y;
		w_box_z=weapon_box.transform.localRotation.eulerAngles.z;

		if (Input.GetAxis("Mouse X")>0) 
			if (draw_weapon==4) weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(w_box_x,-20,-20),Mathf.Abs(Input.GetAxis("Mouse X"))/100);
			else weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(w_box_x,-20,-20),Mathf.Abs(Input.GetAxis("Mouse X"))/50);
		if (Input.GetAxis("Mouse X")<0) 
			if (draw_weapon==4) weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(w_box_x,20,20),Mathf.Abs(Input.GetAxis("Mouse X"))/100);
			else weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(w_box_x,20,20),Mathf.Abs(Input.GetAxis("Mouse X"))/50);
		if (Input.GetAxis("Mouse X")==0) weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(w_box_x,0,0),0.02f);

		if (Input.GetAxis("Mouse Y")>0)  weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(30,w_box_y,w_box_z),Mathf.Abs(Input.GetAxis("Mouse Y"))/50);
		if (Input.GetAxis("Mouse Y")<0)  weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(-30,w_box_y,w_box_z),Mathf.Abs(Input.GetAxis("Mouse Y"))/50);
		if (Input.GetAxis("Mouse Y")==0) weapon_box.transform.localRotation=Quaternion.Lerp(weapon_box.transform.localRotation,Quaternion.Euler(0,w_box_y,w_box_z),0.02f);
		}
		
		
		my_camera.transform.rotation=Quaternion.Euler(rot_y,rot_x,0); //direct camera to pos point
		
		transform.rotation=Quaternion.Euler(0,rot_x,0);
		
		// Keys checked later win: "s" overrides "w" and "d" overrides "a". Diagonals divide by
		// 1.5. With speed 6, forward+right has length √2·4 ≈ 5.66, against 6 for a single
		// direction.
		move_dir=new Vector3(0,0,0);
		
		if (Input.GetKey("w")) move_dir=transform.forward*speed;
		if (Input.GetKey("s")) move_dir=-transform.forward*speed;
		
		if (Input.GetKey("a")) move_dir=-transform.right*speed;
		if (Input.GetKey("d")) move_dir=transform.right*speed;
		

		
		if (Input.GetKey("w") && Input.GetKey("d")) move_dir=(transform.forward+transform.right)*speed/1.5f;
		if (Input.GetKey("w") && Input.GetKey("a")) move_dir=(transform.forward-transform.right)*speed/1.5f;
		if (Input.GetKey("s") && Input.GetKey("d")) move_dir=(-transform.forward+transform.right)*speed/1.5f;
		if (Input.GetKey("s") && Input.GetKey("a")) move_dir=(-transform.forward-transform.right)*speed/1.5f;
		
		if (move_dir!=new Vector3(0,0,0)) sound_step_rel++; //step sound
		
		// The counter is compared for equality and reset here, so a sound plays on exactly every
		// 22nd moving step.
		if (sound_step_rel==22)
		{
		sound_step_rel=0;
		if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_step,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
		}
		
		speed=6;
		
		// A ceiling within 3 units cancels the jump. Touching ground within 0.6 resets the fall
		// speed and ends the jump unless space is still held.
		if (Input.GetKey("space")) jump_power=4; //jump
		
		ground_ray=my_ray(transform.position,new Vector3(0,-1,0),0.6f);
		up_ray=my_ray(transform.position,new Vector3(0,1,0),3);
		
		if (up_ray.collider!=null)
		{
		jump_power=0;	
		}
		
		if (ground_ray.collider==null) //do gravitation
		{
		// Example jump: in the air jump_power stays 4 and fall_speed rises by 0.2 per step. The
		// vertical speed goes 3.8, 3.6, and so on, and reaches 0 after 20 steps.
		fall_speed+=0.2f;
		move_dir+=new Vector3(0,-fall_speed,0);
		}
		else
		{
		fall_speed=0;
		if (Input.GetKey("space")==false) jump_power=0; //stop jump
		}
		
		
		
		move_dir+=new Vector3(0,jump_power,0);
		
		
		// Velocity is only written when there is input, a jump or a fall. Otherwise the rigidbody
		// keeps whatever velocity physics leaves it.
		if (move_dir!=new Vector3(0,0,0))
		{
		weapon_anim_s.mode="walk";	
		
		rigidbody.velocity=move_dir;
		}
		else weapon_anim_s.mode="stay";
		
		
		}
		else weapon_anim_s.y_mode="down";
		
		// Below y = -1 the player loses 5 hp per step, even while dead or frozen. From 100 hp,
		// death comes after 20 steps.
		if (transform.position.y<-1)
		{
		hp-=5;	
		}
		
		if (hp<=0) dead=1;
		
		
		// Above y = 5 the player is put back at a random height from 3 up to, but not including,
		// 5.
		if (transform.position.y>5)
		{
		Vector3 player_pos=transform.position;
		player_pos.y=3+Random.value*2;
		transform.position=player_pos;
		}
		
		if (Input.GetKeyDown("j")) god_mode++;
		
		if (god_mode>10)
		{
		
		hp=100;
		all_weapons_earned[1]=1;
		all_ammo[1]=666;
		all_weapons_earned[2]=1;
		all_ammo[2]=666;
		all_weapons_earned[3]=1;
		all_ammo[3]=666;
		all_weapons_earned[4]=1;
		all_ammo[4]=666;
		
		}
	}
	
	/// <summary>
	/// The direction (start_pos+dir-start_pos) is just dir. Normalizing it makes dist a world
	/// distance. On a miss the returned hit has a null collider, which every caller checks.
	/// </summary>
	public virtual RaycastHit  my_ray (Vector3 start_pos ,Vector3 dir,float dist)
	{
		
		
		
		Debug.DrawRay (start_pos,(start_pos+dir-start_pos).normalized*dist, Color.white);
		
		Debug.DrawRay (start_pos,(start_pos+dir-start_pos).normalized*0.1f, Color.blue);

		
		RaycastHit ray=new RaycastHit();
		
		Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out ray,dist);
		
		
		return ray;
	}	
	
	/// <summary>
	/// Same as my_ray, except that the layer mask ~1024 leaves out layer 10 (1&lt;&lt;10 is 1024).
	/// </summary>
	public virtual RaycastHit  my_ray_bullet (Vector3 start_pos ,Vector3 dir,float dist)
	{
		
		
		
		Debug.DrawRay (start_pos,(start_pos+dir-start_pos).normalized*dist, Color.white);
		
		Debug.DrawRay (start_pos,(start_pos+dir-start_pos).normalized*0.1f, Color.blue);

		
		RaycastHit ray=new RaycastHit();
		
		Physics.Raycast(start_pos,(start_pos+dir-start_pos).normalized,out ray,dist,~1024);
		
		
		return ray;
	}	
	
	/// <summary>
	/// Moves the ray start sideways and up from the camera by a random amount. The ray then runs
	/// parallel to the view rather than at an angle. The largest offset is bullet_ray.distance/5
	/// times (sight_scale-1). Example: a last hit at 20 units with sight_scale 1.4 gives up to
	/// 20/5·0.4 = 1.6 units.
	/// </summary>
	public virtual Vector3  get_bullet_pos ()
	{
		float dir=Random.value*360;
		
		float dist=bullet_ray.distance/5*Random.value;
		
		Vector3 pos=my_camera.transform.position;
		
		pos+=dist*(transform.right*Mathf.Cos(dir)*(gui_s.sight_scale-1));
		pos+=dist*(transform.up*Mathf.Sin(dir)*(gui_s.sight_scale-1));
		
		return pos;
	}
	
	/// <summary>
	/// The shotgun version divides by 2 instead of 5. The same 20-unit hit and sight_scale 1.4 give
	/// up to 4 units.
	/// </summary>
	public virtual Vector3  get_bullet_pos2 ()
	{
		float dir=Random.value*360;
		
		float dist=bullet_ray.distance/2*Random.value;
		
		Vector3 pos=my_camera.transform.position;
		
		pos+=dist*(transform.right*Mathf.Cos(dir)*(gui_s.sight_scale-1));
		pos+=dist*(transform.up*Mathf.Sin(dir)*(gui_s.sight_scale-1));
		
		return pos;
	}
	
	public virtual void  hide_all_weapons ()
	{
	 for (i=0; i<weapon1_parts.Length; i++)
			{
			weapon1_parts[i].renderer.enabled=false;
			}
			
		
		
		for (i=0; i<weapon2_parts.Length; i++)
		{
			weapon2_parts[i].renderer.enabled=false;
		}
		
		
			for (i=0; i<weapon3_parts.Length; i++)
		{
			weapon3_parts[i].renderer.enabled=false;
		}	
		
		
			for (i=0; i<weapon4_parts.Length; i++)
		{
			weapon4_parts[i].renderer.enabled=false;
		}
	}
	
	
	/// <summary>
	/// Disabling the component stops Update and FixedUpdate until play() turns it back on.
	/// </summary>
	public virtual void  pause ()
	{
		enabled=false;
	}
	
	public virtual void  play ()
	{
		enabled=true;
	}
	
	public virtual void  OnCollisionEnter (Collision coll)
	{
		// Weapon pickups are matched by name, "weapon<i>_for_earned" for i 0..4. A pickup earns
		// that weapon, makes it the request, and lowers the current one.
		for (i=0; i<total_weapons+1; i++)
		if (coll.gameObject.name == "weapon"+i+"_for_earned")
		{
			all_weapons_earned[i]=1;
			to_weapon=i;
			
			weapon_anim_s.y_mode="down";
			
			Destroy(coll.gameObject);
			
			if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_ammo,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
			
		}
			
		
		// Ammo pickups add 100, 100, 10 and 3 rounds to slots 1 to 4.
		if (coll.gameObject.name=="weap1_ammo")
		{
			all_ammo[1]+=100;
			Destroy(coll.gameObject);
			
			if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_ammo,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
		}
		
		
		if (coll.gameObject.name=="weap2_ammo")
		{
			all_ammo[2]+=100;
			Destroy(coll.gameObject);
			
			if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_ammo,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
		}
		
		
		if (coll.gameObject.name=="weap3_ammo")
		{
			all_ammo[3]+=10;
			Destroy(coll.gameObject);
			
			if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_ammo,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
		}
		
		
		if (coll.gameObject.name=="weap4_ammo")
		{
			all_ammo[4]+=3;
			Destroy(coll.gameObject);
			
			if (sound_volume>0)
			{
			 sound=(GameObject)Instantiate(sound_ammo,transform.position,transform.rotation);
			  sound.audio.volume=sound_volume;
		      Destroy(sound,1); 
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Works on the current bullet_ray. Named enemies take 5 damage and get a blood effect parented
	/// to them, so it moves with them. Hits above the object's origin plus 0.6 add 20 more, for 25
	/// in all, except on the boss colliders. Any other surface not tagged doll_part gets a hole
	/// mark facing along the surface normal, nudged 0.001 along that normal.
	/// </summary>
	public virtual void damage_to_enemy(string type)
	{
		if (bullet_ray.collider!=null)
				{
				if (bullet_ray.collider.gameObject.name=="clown" || 
				bullet_ray.collider.gameObject.name=="obor" || 
				bullet_ray.collider.gameObject.name=="midget" || 
				bullet_ray.collider.gameObject.name=="thrower" || 
				bullet_ray.collider.gameObject.name=="worm" || 
				bullet_ray.collider.gameObject.name=="zombie" || 
				bullet_ray.collider.gameObject.name=="fat"
				|| bullet_ray.collider.gameObject.name=="boss1_collider1"
				|| bullet_ray.collider.gameObject.name=="boss1_collider2"
				|| bullet_ray.collider.gameObject.name=="boss2"
				|| bullet_ray.collider.gameObject.name=="boss3")
				{
				 bullet_ray.collider.gameObject.SendMessage("hp_down",5);
				
				 ((GameObject)Instantiate(blood_ef,bullet_ray.point,Quaternion.LookRotation(bullet_ray.normal))).transform.parent=bullet_ray.collider.gameObject.transform;
					
				
				if (bullet_ray.collider.gameObject.name!="boss1_collider1" && bullet_ray.collider.gameObject.name!="boss1_collider2" && bullet_ray.collider.gameObject.name!="boss2" && bullet_ray.collider.gameObject.name!="boss3")
				if (bullet_ray.point.y>bullet_ray.collider.gameObject.transform.position.y+0.6f)
				bullet_ray.collider.gameObject.SendMessage("hp_down",20);
				}
				else
				{
					
				if (bullet_ray.collider.gameObject.tag!="doll_part")
				{
					
				  ((GameObject)Instantiate(hole1,bullet_ray.point,Quaternion.LookRotation(bullet_ray.normal))).transform.Translate(Vector3.forward*0.001f);
				}
				}
				}
			
		
		// Recoil for the machine-gun and "beryl" shots moves yaw and pitch each by a random amount
		// from -1 up to, but not including, +1 degree.
		if (type=="machinegun")
		{
		rot_x-=1;
		
		rot_x+=Random.value*2;
			
		rot_y-=1;
		
		rot_y+=Random.value*2;
		}
		
		if (type=="beryl")
		{
		rot_x-=1;
		
		rot_x+=Random.value*2;
			
		rot_y-=1;
		
		rot_y+=Random.value*2;
		}
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Scrolling moves the request up or down and lowers the weapon. The one-pass loop steps back
	/// with i-- to retry until it finds an earned slot, wrapping from 4 to 1 going up and from 1 to
	/// total_weapons going down. Example: with 1, 2 and 4 earned, scrolling up from 2 tries 3,
	/// skips it and lands on 4.
	/// </summary>
	public virtual void  Update ()
	{
		/////////////////////////////////////detect changing weapon
		if (all_weapons_earned.Length>0)
		{
		if (Input.GetAxis("Mouse ScrollWheel")>0)
		{
			to_weapon++;
			
			weapon_anim_s.y_mode="down";
			
			for (i=0; i<1; i++)
			{
				if (to_weapon>4) to_weapon=1;
		
		if (all_weapons_earned[to_weapon]==0) 
		{
			to_weapon++;
			i--;
		}
			}
		}
		
		if (Input.GetAxis("Mouse ScrollWheel")<0)
		{
			to_weapon--;
			
			weapon_anim_s.y_mode="down";
			
				for (i=0; i<1; i++)
			{
			if (to_weapon<1) to_weapon=total_weapons;
					
			if (all_weapons_earned[to_weapon]==0) 
			{
				to_weapon--;
				i--;
			}
			
		}}}
		
		
		// Number keys select a weapon only if it has been earned.
		if (Input.GetKeyDown("1") && all_weapons_earned[1]==1)
		{
		to_weapon=1;
		weapon_anim_s.y_mode="down";
		}
		
		if (Input.GetKeyDown("2") && all_weapons_earned[2]==1)
		{
		to_weapon=2;
		weapon_anim_s.y_mode="down";
		}
		
		if (Input.GetKeyDown("3") && all_weapons_earned[3]==1)
		{
		to_weapon=3;
		weapon_anim_s.y_mode="down";
		}
		
		if (Input.GetKeyDown("4") && all_weapons_earned[4]==1)
		{
		to_weapon=4;
		weapon_anim_s.y_mode="down";
		}
		
		
		// The else belongs to the dead check. The death camera therefore runs only while not
		// frozen and at time scale 1.
		if (freeze==0 && Time.timeScale==1)
		if (dead==0)
		{
			
			// Example: mouse_sens 1 gives 10 degrees per unit of axis input. The floor of 0.1
			// applies when mouse_sens is 0.01 or less.
			float sens2=sens*2.0f*mouse_sens;
		
		if (sens2<0.1f) sens2=0.1f;
		
		
		rot_x+=Input.GetAxis("Mouse X")*sens2;
		rot_y-=Input.GetAxis("Mouse Y")*sens2;
		
		if (rot_y>60) rot_y=60;
		if (rot_y<-60) rot_y=-60;
		
		my_camera.transform.rotation=Quaternion.Euler(rot_y,rot_x,0);
		transform.rotation=Quaternion.Euler(0,rot_x,0);
		}
		else
		{
			
			// The death camera sinks 0.1 per frame until it is at or below half a unit under the
			// body's origin. Its rotation moves 5% per frame toward Euler(-90,180,90).
			if (my_camera.transform.position.y>transform.position.y-0.5f)
			{
			Vector3 cam_pos=my_camera.transform.position;
			cam_pos.y=cam_pos.y-0.1f;
			my_camera.transform.position=cam_pos;
			}
			
		my_camera.transform.rotation=Quaternion.Slerp(my_camera.transform.rotation,Quaternion.Euler(-90,180,90),0.05f);
		}
	}
	
	        /// <summary>
	        /// Nothing here sets freeze back to 0.
	        /// </summary>
	        public virtual void  freeze_now () { freeze=1; }
}

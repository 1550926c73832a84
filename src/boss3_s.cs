/*
 * Drives a boss that rises from below the level, turns toward the player, fires bullet volleys on
 * a repeating cycle, hurts the player on contact and plays a scripted death. FixedUpdate is the
 * single timeline. laser_rel sets the attack phase and bullet_rel spaces the shots. Once hp
 * reaches its 0.01 floor, the dead counter takes over and triggers explosions, prop removal and
 * the level-complete signal at fixed counts. OnGUI draws the hp bar from the same hp that hp_down
 * and hp_down_launcher lower, where 1 is a full bar. The player's gg_s is looked up once in Start
 * and used by every step.
 */
using UnityEngine;

[System.Serializable]
public class boss3_s : MonoBehaviour
{
	private gg_s gg_s;
	
	private float rot;
	
	
	
	public Texture2D hp_image;
	public Texture2D hp_image1;
	public Texture2D hp_image2;
	
	private float x;
	private float y;
	private float width;
	private float height;
	
	private float x2;
	private float x3;
	private float y2;
	private float width2;
	private float height2;
	
	
	public GUIStyle font;
	
	
	
	
	public float  hp= 1;
	
	
	/// <summary>
	/// Phase counter, one tick per fixed step: 1–499 aims and fires single shots, 501–999 fires
	/// three-shot spreads, 1000–1299 is idle, and at 1300 it wraps to 0.
	/// </summary>
	private int  laser_rel;
	
	private float  laser_angle;
	
	private int  coll_rel;
	
	public GameObject  bullet;
	 private GameObject  point;
	private int  bullet_rel;
	public GameObject  exp;
	 private int  dead;
	public Material  end_mat;
	private GameObject  sound;
	public GameObject  sound_exp;
	
	
	public void Start()
	{
		point=GameObject.Find("boss3_bullet_point");
		
		// The bar is a third of the screen wide and centred. At 1920 wide, width is 640 and x is
		// 640; the caps are centred on the bar's ends, so with width2 at 192, x2 is 544 and x3 is
		// 1184.
		width=Screen.width/3;
		height=Screen.height*0.1f;
		x=Screen.width/2-(width*0.5f);
		y=Screen.height*0.05f;
		
		width2=Screen.width*0.1f;
		height2=Screen.height*0.13f;
		x2=Screen.width/2-(width*0.5f)-(width2*0.5f);
		x3=Screen.width/2+(width*0.5f)-(width2*0.5f);
		y2=height2/4;
		
		
		// Starts 17 units down; FixedUpdate then raises it 0.04 per step until -6.2, about 270
		// steps of camera shake.
		var pos = transform.position;
		pos.y = -17;
		transform.position = pos;
		
		this.gg_s = GameObject.Find("gg").GetComponent<gg_s>();
 		gameObject.name="boss3";
 		
 		
	}
	
	
	public void FixedUpdate()
	{
		
		if(dead==0)
		{
			
			if(transform.position.y<-6.2f)
			{
				var pos = transform.position;
				pos.y = transform.position.y + 0.04f;
				transform.position = pos;
				this.gg_s.shake=0.5f;
			}
			
			laser_rel++;
			
			if(laser_rel>0&&laser_rel<500)
			{
				// smooth_rotate steps the rot field toward the player during this phase; the
				// rotation built from rot further down is the one that persists.
				transform.rotation=Quaternion.Euler(346, 270+smooth_rotate(new Vector2(transform.position.x, transform.position.z), new Vector2(this.gg_s.transform.position.x, this.gg_s.transform.position.z), 16), -180);
			}
			
			
			
			if(laser_rel>0&&laser_rel<500)
			{
				bullet_rel++;
				
				// bullet_rel keeps counting across phases, so a shot fires every 201 steps while a
				// firing phase lasts.
				if(bullet_rel>200)
				{
					bullet_rel=0;
					GameObject shot=(GameObject)Instantiate(bullet, point.transform.position, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0));
					shot.transform.Rotate(0, 180, 180);
				}
			}
			transform.rotation=Quaternion.Euler(346, 270+rot, -180);
			
			if(laser_rel>500&&laser_rel<1000)
			{
				bullet_rel++;
				
				if(bullet_rel>200)
				{
					bullet_rel=0;
					GameObject shot1=(GameObject)Instantiate(bullet, point.transform.position, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0));
					// Three shots, 50 degrees apart, around the straight-back one.
					shot1.transform.Rotate(0, 130, 180);
					
					GameObject shot2=(GameObject)Instantiate(bullet, point.transform.position, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0));
					shot2.transform.Rotate(0, 180, 180);
					
					GameObject shot3=(GameObject)Instantiate(bullet, point.transform.position, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0));
					shot3.transform.Rotate(0, 230, 180);
				}
			}
			
			if(laser_rel==1300)laser_rel=0;
			
			coll_rel++;
			// Contact damage is checked every third step: the player loses 5 hp while within 14
			// units.
			if(coll_rel==3)
			{
				coll_rel=0;
				if(Vector3.Distance(transform.position, this.gg_s.transform.position)<14)this.gg_s.hp=this.gg_s.hp-5;
			}
			
			// hp is pinned at 0.01 so the bar never scales to nothing. dead becomes 1 here and 2
			// after the block below in the same step; all tagged enemies and the control point go
			// at once.
			if(hp<=0.01f)
			{
				hp=0.01f;
				dead++;
				GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
 				for(int i = 0; i < enemies.Length; i++)
				{ 
 					Destroy(enemies[i]);
 				}
 				
 				Destroy(GameObject.Find("control_point"));
			}
		}
		
		
		if(dead>0)
		{
			dead++;
			hp=0.01f;
		}
		
		
		// Each listed count spawns one explosion at a randomly numbered exp_point, shakes the view
		// and drops the boss 0.3 units, 12 drops in all.
		if(dead==10||dead==60||dead==100||dead==150||dead==240||dead==270||dead==320||dead==340||dead==350||dead==360||dead==370||dead==376)
		{
			this.gg_s.shake=1;
			Instantiate(exp, GameObject.Find("exp_point"+Mathf.Ceil(Random.value*12)).transform.position, Quaternion.Euler(0, 0, 0));
			var pos = transform.position;
			pos.y=transform.position.y-0.3f;
			transform.position=pos;
			
			
			if(this.gg_s.sound_volume>0)
			{
				sound=(GameObject)Instantiate(sound_exp, transform.position, transform.rotation);
				sound.audio.volume=this.gg_s.sound_volume;
				Destroy(sound, 1);
				
			}
		}
		
		
		if(dead==340)
		{
			renderer.material=end_mat;
			
		
		}
		
		if(dead==30)
		{
			Destroy(GameObject.Find("fire1"));
		}
		if(dead==150)
		{
			Destroy(GameObject.Find("fire2"));
		}
		if(dead==270)
		{
			Destroy(GameObject.Find("fire3"));
		}
		
		
		// At count 340 gui_drawer is told to load scene 4 as a completed level.
		if(dead==340)
		{
			Destroy(GameObject.Find("earth_ef"));
			gui_drawer_s gui_drawer = GameObject.Find ("gui_drawer").GetComponent("gui_drawer_s") as gui_drawer_s;
 			gui_drawer.to_scene=4;
 			gui_drawer.level_complete=1;
		}
	}
	
	
	public void pause()
	{
		enabled = false;
	}
	public void play()
	{
		enabled = true;
	}
	
	
	/// <summary>
	/// Turns the shared rot toward pos2 using two probes, 10 units out at rot+10 and rot-10
	/// degrees. rot grows when the rot+10 probe is farther from pos2 and shrinks when it is nearer,
	/// with no change on a tie. The step is the nose-tail distance over rot_speed: 0 when rot
	/// points away from pos2 and 60 when it points at it, so with rot_speed 16 it is up to 3.75
	/// degrees per call.
	/// </summary>
	public float smooth_rotate(Vector2 pos1, Vector2 pos2, float rot_speed)
	{
		
	float rad;
	
	Vector2 left_probe = new Vector2();
       left_probe.x=pos1.x;
       left_probe.y=pos1.y;
     
       Vector2 right_probe = new Vector2();
       right_probe.x=pos1.x;
       right_probe.y=pos1.y;
       
       
       
       float angle;  
       angle=(Mathf.Atan2((pos2.x-pos1.x), (pos2.y-pos1.y))*Mathf.Rad2Deg+90)*Mathf.Deg2Rad;
       
       // расчет "носа"
       Vector2 nose = new Vector2();
       nose.x=pos1.x;
       nose.y=pos1.y;
       nose.x-=Mathf.Cos(angle)*30;
       nose.y+=Mathf.Sin(angle)*30;
       
       //левый упор
       rad=(rot+10)*Mathf.Deg2Rad;
       left_probe.x-=Mathf.Cos(rad)*10;
       left_probe.y+=Mathf.Sin(rad)*10;
       
       //правый упор
       rad=(rot-10)*Mathf.Deg2Rad;
       right_probe.x-=Mathf.Cos(rad)*10;
       right_probe.y+=Mathf.Sin(rad)*10;
       
       //расчет хвоста
       Vector2 tail = new Vector2();
       tail.x=pos1.x;
       tail.y=pos1.y;
       rad=(rot+180)*Mathf.Deg2Rad;
       tail.x-=Mathf.Cos(rad)*30;
       tail.y+=Mathf.Sin(rad)*30;
       
       
       
       
       float dist1 = Vector2.Distance(left_probe, new Vector2(pos2.x, pos2.y));
       float dist2 = Vector2.Distance(right_probe, new Vector2(pos2.x, pos2.y));
       
       if(dist1>dist2) {
       		rot+=Vector2.Distance(nose, tail)/rot_speed;
       }
        if(dist1<dist2) { //в противоположную от носа сторону
        	rot-=Vector2.Distance(nose, tail)/rot_speed;
        }
        
		return rot;
		
	}
	
	public void hp_down(float value)
	{
		// Scaled so that 15000 damage empties a full bar of 1; launcher hits use 400 instead.
		hp-=value/15000;
	}
	
	public void hp_down_launcher(float value)
	{
		hp-=value/400;
	}
	
	public void hp_down_chain(int value)
	{
	
	}
	public void OnGUI()
	{
			
			
			GUI.color=new Color(1, 1, 1, 0.8f);
			// Scales the bar horizontally about its left edge by hp; the matrix reset after it
			// keeps the caps and label unscaled.
			GUIUtility.ScaleAroundPivot(new Vector2(hp, 1), new Vector2(x, y));
			
			GUI.DrawTexture(new Rect(x, y, width, height), hp_image); 
			
			GUI.matrix = Matrix4x4.identity;
			GUI.DrawTexture(new Rect(x2, y2, width2, height2), hp_image1); 
			GUI.DrawTexture(new Rect(x3, y2, width2, height2), hp_image2); 
			
			GUI.Label(new Rect(x, y, width, height), "<<BOSS>>", font);
			
			
	}
}

/*
 * Animates one piece of shell debris: it gets a random extra size, drifts in a random horizontal
 * direction, rises and then falls, always faces my_camera, and is removed below a height of -1.
 */
using UnityEngine;
 
public class fat_shell_exp_s : MonoBehaviour {
	
	public GameObject my_camera;
	float extra_scale;
	float fall_speed;
	float up;
	float angle;
	float speed;

	void Start () {
	extra_scale=Random.value;
	transform.localScale=transform.localScale+new Vector3(extra_scale,extra_scale,extra_scale);
	up=0.1f+Random.value*0.1f;
	speed=0.02f+Random.value*0.01f;
	angle=Random.value*360;
	}
	
	void FixedUpdate () {
	
	Vector3 pos=transform.position;
	pos.x+=Mathf.Cos(angle)*speed;
	transform.position=pos;
	
	pos=transform.position;
	pos.z+=Mathf.Sin(angle)*speed;
	transform.position=pos;
	
	// A rise of 0.1 to 0.2 per step works against a fall that grows by 0.01 per step, so the piece
	// climbs for 10 to 20 steps before it sinks.
	fall_speed+=0.01f;
	
	pos=transform.position;
	pos.y-=fall_speed;
	transform.position=pos;
	
	pos=transform.position;
	pos.y+=up;
	transform.position=pos;
	
	transform.rotation=my_camera.transform.rotation;

	
	if (transform.position.y<-1) Destroy(gameObject);
	}




}

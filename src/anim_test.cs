/*
 * Registers two clips at start; pressing key 1 or 2 cross-fades this object's Animation to the
 * matching clip.
 */
using UnityEngine;

[System.Serializable]
public class anim_test : MonoBehaviour
{
	public AnimationClip anim1;
	public AnimationClip anim2;
	
	public void Start()
	{
		animation.AddClip(anim1, "anim1");
		animation.AddClip(anim2, "anim2");
	}
	
	public void Update()
	{
		if (Input.GetKeyDown ("1")) animation.CrossFade("anim1");
		if (Input.GetKeyDown ("2")) animation.CrossFade("anim2");
	}
}

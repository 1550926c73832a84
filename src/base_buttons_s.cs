/*
 * Unlocks the cursor and renames its object on start; each frame, pressing F12 while holding D
 * erases every saved preference.
 */
using System;
using UnityEngine;
[System.Serializable]
public class base_buttons_s : MonoBehaviour
{
    public virtual void Start()
    {
        Screen.lockCursor = false;
        gameObject.name = "base_buttons";
    }
    public virtual void Update()
    {
        if (Input.GetKeyDown("f12") && Input.GetKey("d"))
        {
            PlayerPrefs.DeleteAll();
        }
    }
    public virtual void OnMouseDown()
    {
    }
}

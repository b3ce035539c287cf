/*
 * Mutes the attached AudioSource at start unless the saved Musica preference equals 1; a missing
 * key reads as 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class musicajuego : MonoBehaviour
{
    public virtual void Start()
    {
        if (PlayerPrefs.GetInt("Musica") == 1) 
            this.GetComponent<AudioSource>().mute = false;
        else
            this.GetComponent<AudioSource>().mute = true;
    }

    public virtual void Update()
    {
    }
}

using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public partial class musicajuego : MonoBehaviour
{
    public musicajuego()
    {
    }

    public virtual void Start()
    {
        // Music plays only when Musica is 1. GetInt returns 0 for a missing key, so music starts
        // muted.
        if (PlayerPrefs.GetInt("Musica") == 1) 
            this.GetComponent<AudioSource>().mute = false;
        else
            this.GetComponent<AudioSource>().mute = true;
    }

    public virtual void Update()
    {
    }

    public void Main()
    {
    }
}

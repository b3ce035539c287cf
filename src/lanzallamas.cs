/*
 * Aims with OrientaArma and fires with Dispara, which turns emission and sound on and stamps the
 * time. Update shuts both off 2 seconds after the latest Dispara, and a Tiempo of 0 marks idle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class lanzallamas : MonoBehaviour
{
    public ParticleSystem LLamas;
    private float Tiempo;

    public virtual void OrientaArma(Vector3 dest)
    {
		this.transform.LookAt(dest);
    }

    public virtual void Dispara()
    {
		LLamas.enableEmission = true;
		this.Tiempo = Time.time;
		this.GetComponent<AudioSource>().mute = false;
    }

    public virtual void Start()
    {
		this.GetComponent<AudioSource>().mute = true;
    }

    public virtual void Update()
    {
		if (this.Tiempo > 0 && (Time.time - this.Tiempo > 2) && LLamas.enableEmission)
		{
			LLamas.enableEmission = false;
			this.Tiempo = 0;
            this.GetComponent<AudioSource>().mute = true;
        }
    }
}

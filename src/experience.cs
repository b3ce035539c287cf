/*
 * Pulls a pickup toward the object named Main Camera with a force scaled by frame time. Once its z
 * drops below 0, it plays Beep at a random pitch, sends RecibeGasolina 1 to the camera's RayCast
 * component and removes itself after a second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class experience : MonoBehaviour
{
    private GameObject target;
    public AudioClip Beep;
    private bool Muerto;

    public virtual void Start()
    {
        Muerto = false;
        this.target = GameObject.Find("Main Camera");
        this.GetComponent<Rigidbody>().velocity = new Vector3(0, 0.2f, 0);
    }

    public virtual void Update()
    {
		if (this.target != null)
		{
			Vector3 r = (this.target.transform.position - this.transform.position).normalized;
			this.GetComponent<Rigidbody>().AddForce(r * 100 * Time.deltaTime);
		}
		// Muerto makes the reward fire only once during the one-second delay before removal.
		if (this.transform.position.z < 0 && !Muerto)
		{
			Muerto = true;
			Destroy(this.gameObject, 1f);
			this.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.9f, 1.2f);
			this.GetComponent<AudioSource>().PlayOneShot(Beep);
			target.GetComponent("RayCast").SendMessage("RecibeGasolina", 1);
		}
    }
}

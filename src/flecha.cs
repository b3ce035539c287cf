/*
 * Probes 2 units ahead each frame and acts on the first hit only. An enemy gets Recibe and the
 * arrow vanishes. Any other hit stops the Rigidbody and pins the arrow at the hit point, as a
 * child of the struck object, for 10 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class flecha : MonoBehaviour
{
    public float speed;
    public float range;
    private float dist;
    private bool Tocaalgo;
    public AudioClip Quejido;
    public AudioClip Golpe;
 
    public flecha()
    {
        speed = 200;
        range = 100;
    }

    public virtual void Start()
    {
  
		Tocaalgo = false;
    }

    public virtual void Update()
    {
		RaycastHit hit;
		if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 2)&& !Tocaalgo)
		{
			Tocaalgo = true;
			if (hit.transform.gameObject.tag == "Enemigo")
			{
				hit.transform.gameObject.GetComponent("IAZombie").SendMessage("Recibe", hit.point);
				Destroy(this.gameObject, 0.01f);
				return;
			}
            else
            if (hit.transform.gameObject.name == "SpiderGris")
            {
                GameObject.Find("gestionvida").GetComponent("Animation_S").SendMessage("SpiderGris", 30);
                hit.transform.gameObject.GetComponent("animaspider").SendMessage("Recibe");
            }
			this.GetComponent<AudioSource>().PlayOneShot(Golpe);
			this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			this.transform.position = hit.point;
			this.transform.parent = hit.transform;
			Destroy(this.gameObject, 10);
		}
		// With speed 200 and range 100, removal is scheduled 10 seconds out once 0.5 seconds of
		// frames have passed.
		this.dist += Time.deltaTime * this.speed;
		if (this.dist >= this.range)
			Destroy(this.gameObject, 10);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
    }
}

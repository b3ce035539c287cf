/*
 * Does not move the object itself. Each frame it casts a 100-unit ray along the object's forward
 * axis and, on a qualifying hit, notifies the struck object by tag via SendMessage, leaves a decal
 * where relevant and destroys itself. Tocaalgo guards the later branches so that one shot reports
 * at most once. Separately, distance travelled is estimated from speed and time, and the object is
 * removed once it passes range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class Ball : MonoBehaviour
{
    public float speed;
    public float range;
    public GameObject ExploPtcl;
    private float dist;
    public AudioClip Explo;
    public GameObject DecalHit;
    private bool Tocaalgo;
    public AudioClip Quejido;
 
    public Ball()
    {
        speed = 200;
        range = 200;
    }

    public virtual void Start()
    {
  
		Tocaalgo = false;
    }

    public virtual void Update()
    {
	
      RaycastHit hit;
		if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 100))
		{
			if (hit.transform.gameObject.tag == "Spider")
			{
				hit.transform.gameObject.GetComponent("animaspider").SendMessage("Recibe");
                GameObject.Find("gestionvida").GetComponent("Animation_S").SendMessage("SpiderGris", 5);

                Tocaalgo = true;
				Destroy(this.gameObject, 0.001f);
				return;
			}
            else
             if (hit.transform.gameObject.tag == "Enemigo" && !Tocaalgo)
            {
                hit.transform.gameObject.GetComponent("IAZombie").SendMessage("Recibe", hit.point);
                Tocaalgo = true;
                Destroy(this.gameObject, 0.001f);
                return;
            }
            else
			if (hit.transform.gameObject.tag == "CabezaEsqueleto" && !Tocaalgo)
			{
				// Head colliders sit six levels below the object that carries the skeleton script.
				// Either skeleton variant may be present, so both are checked, and each receives
				// the full RaycastHit.
				if (hit.transform.parent.parent.parent.parent.parent.parent.gameObject.GetComponent("animaesqueleto"))
					hit.transform.parent.parent.parent.parent.parent.parent.gameObject.GetComponent("animaesqueleto").SendMessage("Recibe", hit);
				if (hit.transform.parent.parent.parent.parent.parent.parent.gameObject.GetComponent("animaesqueleto2"))
					hit.transform.parent.parent.parent.parent.parent.parent.gameObject.GetComponent("animaesqueleto2").SendMessage("Recibe", hit);
				Tocaalgo = true;
				// The decal is pushed 0.0001 along the surface normal, faced along that normal and
				// then turned 90 degrees about its x axis. Parenting makes it follow the hit part,
				// and it is removed after 1 second.
				GameObject tmpDecal = (GameObject)GameObject.Instantiate(this.DecalHit, hit.point + (hit.normal * 0.0001f), Quaternion.LookRotation(hit.normal));
				tmpDecal.transform.Rotate(90, 0, 0);
				if (tmpDecal) tmpDecal.transform.parent = hit.transform;
				Destroy(tmpDecal, 1f);
				Destroy(this.gameObject);
				return;
			}
            else
            if (hit.transform.gameObject.tag == "CuerpoEsqueleto" && !Tocaalgo)
            {
                // Body colliders are direct children of the skeleton object, so one parent step is
                // enough.
                if (hit.transform.parent.gameObject.GetComponent("animaesqueleto"))
                    hit.transform.parent.gameObject.GetComponent("animaesqueleto").SendMessage("Recibe", hit);
                if (hit.transform.parent.gameObject.GetComponent("animaesqueleto2"))
                    hit.transform.parent.gameObject.GetComponent("animaesqueleto2").SendMessage("Recibe", hit);
                Tocaalgo = true;
                GameObject tmpDecal = (GameObject)GameObject.Instantiate(this.DecalHit, hit.point + (hit.normal * 0.0001f), Quaternion.LookRotation(hit.normal));
                tmpDecal.transform.Rotate(90, 0, 0);
                if (tmpDecal) tmpDecal.transform.parent = hit.transform;
                Destroy(tmpDecal, 1f);
                Destroy(this.gameObject);
                return;
            }
            else
            if (hit.transform.gameObject.tag != "Zombie" && !Tocaalgo)
			{
				Tocaalgo = true;
				GameObject tmpDecal = (GameObject)GameObject.Instantiate(this.DecalHit, hit.point + (hit.normal * 0.0001f), Quaternion.LookRotation(hit.normal));
				tmpDecal.transform.Rotate(90, 0, 0);
				try
				{
					// Floor hits leave the decal unparented. Any exception from parenting is
					// discarded, so the timed removal below still runs.
					if (tmpDecal && hit.transform.gameObject.tag != "Floor") tmpDecal.transform.parent = hit.transform;
				}
				catch (Exception)
				{
				}
				Destroy(tmpDecal, 5f);
				Destroy(this.gameObject);
			}
		}
		// Removal is time-based: with the defaults speed 200 and range 200, the ball is destroyed
		// after about one second of frames.
		this.dist += Time.deltaTime * this.speed;
		if (this.dist >= this.range)
			Destroy(this.gameObject);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
		// Entering any trigger schedules removal 0.8 seconds later, whatever the raycast finds.
		Destroy(this.gameObject, 0.8f);
    }
}

/*
 * Drives a skeleton that pops up near the camera, stands briefly and sinks back, reporting hits
 * and its removal to the raycamcementerio component on the main camera via SendMessage. Start
 * moves it and launches the Sube coroutine, which after a random delay switches subiendo from
 * waiting to rising. Update then advances the state machine every frame. Recibe, sent by Ball with
 * the RaycastHit, jumps straight to sinking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class animaesqueleto : MonoBehaviour
{
    private Vector3 posini;
    /// <summary>
    /// State: 2 waiting to rise, 1 rising, 0 standing, -1 sinking, -2 sunk.
    /// </summary>
    private int subiendo;
    private float tparada;
    public AudioClip Sonido;
    public AudioClip Impacto;
    private Vector3 Cam;
    public GameObject Explosion;

    public animaesqueleto()
    {
        subiendo = 2;
    }

    public virtual void Start()
    {
        // posini keeps the spawn height before x and z are randomised, and sinking stops when y
        // falls back to it.
        posini = this.transform.position;
		this.transform.Rotate(0, 180, 0);
        this.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.38f, 0.78f);
        this.GetComponent<AudioSource>().PlayOneShot(Sonido);
        Cam = Camera.main.transform.position;
        Vector3 tmpPos = this.transform.position;
        tmpPos.x = UnityEngine.Random.Range(Cam.x - 1.5f, Cam.x + 1.5f);
        // x lands within 1.5 of the camera's x, and z between 2 and 6 units below the camera's z.
        tmpPos.z = UnityEngine.Random.Range(Cam.z - 2, Cam.z - 6);
        this.transform.position = tmpPos;
		StartCoroutine(Sube());
    }

    public virtual IEnumerator Sube()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1.5f));
        subiendo = 1;
    }

    public virtual void Recibe(RaycastHit hit)
    {
        // Only waiting, rising or standing skeletons react, so a second hit while sinking neither
        // reports again nor spawns another explosion.
        if (subiendo > -1)
		{
			subiendo = -1;
			tparada = 0;
            Camera.main.GetComponent("raycamcementerio").SendMessage("CalaveraTocada", 1);
			GameObject tmpExplosion = (GameObject)GameObject.Instantiate(this.Explosion, hit.point + (hit.normal * 0.0001f), Quaternion.LookRotation(Vector3.up));
			tmpExplosion.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			tmpExplosion.transform.parent = hit.transform;
			this.GetComponent<AudioSource>().PlayOneShot(Impacto);
		}
    }

    public virtual void Update()
    {
		if (this.subiendo == 1)
		{
			Vector3 tmpPos = this.transform.position;
			tmpPos.y += Time.deltaTime * 0.2f;
			this.transform.position = tmpPos;
			// Rising at 0.2 units per second, a skeleton starting at y -2 takes about 4 seconds to
			// reach -1.21.
			if (this.transform.position.y >= -1.21f)
			{
				this.subiendo = 0;
				this.tparada = Time.time;
			}
		}
		// tparada holds the time standing began. After 2 seconds the skeleton starts sinking on
		// its own at 2.2 units per second.
		if (this.subiendo == 0 && (Time.time - this.tparada > 2))
			this.subiendo = -1;
		if (this.subiendo == -1)
		{
			Vector3 tmpPos = this.transform.position;
			tmpPos.y -= Time.deltaTime * 2.2f;
			this.transform.position = tmpPos;
			if (this.transform.position.y <= posini.y)
			{
				Camera.main.GetComponent("raycamcementerio").SendMessage("CalaveraMuerta");
				Destroy(this.gameObject, 0.5f);
				// State -2 keeps CalaveraMuerta from being sent every frame, and the skeleton from
				// rising or taking a hit, during the half second before removal.
				this.subiendo = -2;
		   }
		}
    }
}

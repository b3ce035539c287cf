/*
 * Runs the same rise, stand and sink cycle as the other skeleton, adding an Animation component
 * and an attack. While standing within 3.5 units of the main camera, it replays the attack clip at
 * most every 2 seconds. Within 2.8 units, each attack also sends ReciboDolor to raycamcementerio.
 * Hits report CalaveraTocada with 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class animaesqueleto2 : MonoBehaviour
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
    private Animation anim;
    /// <summary>
    /// Seconds since the last attack. It grows every frame in every state, so the first attack can
    /// come on the first standing frame.
    /// </summary>
    private float timer;

    public animaesqueleto2()
    {
        subiendo = 2;
    }

    public virtual void Start()
    {
        this.anim = this.GetComponent<Animation>();
        posini = this.transform.position;
		this.transform.Rotate(0, 180, 0);
        this.GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.38f, 0.78f);
        this.GetComponent<AudioSource>().PlayOneShot(Sonido);
        Cam = Camera.main.transform.position;
        Vector3 tmpPos = this.transform.position;
        tmpPos.x = UnityEngine.Random.Range(Cam.x - 1.2f, Cam.x + 1.2f);
        // x lands within 1.2 of the camera's x and z between 2 and 7 units below the camera's z,
        // with the height unchanged.
        tmpPos.z = UnityEngine.Random.Range(Cam.z - 2, Cam.z - 7);
        this.transform.position = tmpPos;
		StartCoroutine(Sube());
    }

    public virtual IEnumerator Sube()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1.5f));
        subiendo = 1;
    }

    public virtual void Ataca()
    {
        this.timer = 0;
        // Stopping first makes the attack clip restart from the beginning even if it is still
        // playing.
        this.anim.Stop();
        this.anim.Play("attack", PlayMode.StopSameLayer);
    }

    public virtual void Recibe(RaycastHit hit)
    {
        if (subiendo > -1)
		{
			subiendo = -1;
			tparada = 0;
            Camera.main.GetComponent("raycamcementerio").SendMessage("CalaveraTocada", 2);
			GameObject tmpExplosion = (GameObject)GameObject.Instantiate(this.Explosion, hit.point + (hit.normal * 0.0001f), Quaternion.LookRotation(Vector3.up));
			tmpExplosion.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			tmpExplosion.transform.parent = hit.transform;
			this.GetComponent<AudioSource>().PlayOneShot(Impacto);
		}
    }

    public virtual void Update()
    {
		// Distance to the camera is measured in 3D every frame, before the state updates below.
		float tmpDist = (Camera.main.transform.position - this.transform.position).magnitude;
		this.timer += Time.deltaTime;
		// For example, standing 3.0 units away, the skeleton attacks every 2 seconds but deals no
		// pain. At 2.5 units each attack also sends ReciboDolor.
		if (timer >= 2 && tmpDist < 3.5f && this.subiendo == 0)
		{
			this.Ataca();
            if (tmpDist < 2.8f)
                Camera.main.GetComponent("raycamcementerio").SendMessage("ReciboDolor");
		}
		if (this.subiendo == 1)
		{
			Vector3 tmpPos = this.transform.position;
			tmpPos.y += Time.deltaTime * 0.3f;
			this.transform.position = tmpPos;
			// Rising at 0.3 units per second; on reaching y -0.03 it switches to the
			// waitingforbattle clip and starts the standing period.
			if (this.transform.position.y >= -0.03f)
			{
				this.subiendo = 0;
				this.tparada = Time.time;
                this.anim.Stop();
                this.anim.Play("waitingforbattle", PlayMode.StopSameLayer);
            }
		}
		// After 5 seconds of standing, it sinks at 3.2 units per second back to the spawn height.
		if (this.subiendo == 0 && (Time.time - this.tparada > 5))
			this.subiendo = -1;
		if (this.subiendo == -1)
		{
			Vector3 tmpPos = this.transform.position;
			tmpPos.y -= Time.deltaTime * 3.2f;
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

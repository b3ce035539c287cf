/*
 * Plays fire and reload animations, spawning a bullet at the muzzle point on each shot, and on
 * reload restores the parent's starting rotation and plays a sound half a second later.
 */
using UnityEngine;

public class AnimaDisparo : MonoBehaviour {

	private	Animation		anim;
	public	GameObject		Bullet;
	public	Transform		VentanaBullet;
	public	AudioClip		sndRecarga;
	private	Quaternion		Orienta;

	public void Dispara(){
		// Stop rewinds any running clip so Fire starts from its beginning.
		anim.Stop();
		anim.Play("Fire");
		// The bullet takes the prefab's own rotation, not the muzzle's.
		Instantiate(Bullet, VentanaBullet.position, Bullet.transform.rotation);
	}

	public void Recarga(){
		transform.parent.rotation=Orienta;
		anim.Stop();
		anim.Play("Reload");
		Invoke("SonidoRetraso",0.5f);
	}

	void SonidoRetraso(){
		GetComponent<AudioSource>().PlayOneShot(sndRecarga);
	}

	// Use this for initialization
	void Start () {
		// Captured before the first Recarga, so each reload resets the parent to this starting
		// orientation.
		Orienta=transform.parent.rotation;
		anim=GetComponent<Animation>();
		Recarga();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

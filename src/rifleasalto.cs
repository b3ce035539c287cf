/*
 * Turns a weapon and fires it in response to messages: OrientaArma aims it, while Dispara and
 * DisparaCem spawn a muzzle effect and a bullet, push it with force and nudge the weapon. Update
 * eases the local position back to the one stored in Start, which turns the nudge into recoil.
 * CargaFlecha keeps one arrow as a child until the next Dispara destroys it.
 */
using UnityEngine;

public class rifleasalto : MonoBehaviour {

	public AudioClip SonidoDisp;
	public AudioClip SonidoDispSil;
	public GameObject Bala; 
	public GameObject Fuego; 
    public Transform spawnPoint;
    public GameObject SoloFlecha;
    private Vector3 posorig;
    private GameObject flechaCargada; 

 public void OrientaArma(Vector3 dest)
    {
  		 // LookRotation of position minus target points the weapon's forward axis away from the
  		 // target point.
  		 transform.rotation=Quaternion.LookRotation(transform.position-dest);
    }

    void OnTriggerEnter(Collider other) 
    { 
  		Debug.Log("ak47:"+other.gameObject.name); 
    }

    public void CargaFlecha()
    {
      if (flechaCargada==null)
        flechaCargada=(GameObject)Instantiate(SoloFlecha, spawnPoint.position, spawnPoint.rotation) ;

      flechaCargada.transform.parent=gameObject.transform;
    }

    public void Dispara(Vector3 dest)
    {
      if (Fuego)
  		  Instantiate(Fuego, spawnPoint.position, spawnPoint.rotation) ;

  		// The kick here is backward along local z, and Update pulls the weapon back to posorig.
  		transform.Translate(-Vector3.forward*0.015f); 
  		GetComponent<AudioSource>().PlayOneShot(SonidoDisp);

  	    GameObject insbala= (GameObject)Instantiate(Bala, spawnPoint.position, spawnPoint.rotation);
  		if (flechaCargada)
  		{
  	      Destroy(flechaCargada);
  		} 
  		// This bullet gets force 400, against 10 in DisparaCem.
  		insbala.GetComponent<Rigidbody>().AddForce(spawnPoint.forward*400);
	}

	public void DisparaCem(Vector3 dest)
    {
  		GetComponent<AudioSource>().pitch =1.0f;

  		Instantiate(Fuego, spawnPoint.position, spawnPoint.rotation) ;
  		// This kick goes forward, the opposite way to the one in Dispara.
  		transform.Translate(Vector3.forward*0.015f);     
  		GetComponent<AudioSource>().PlayOneShot(SonidoDispSil);
  		GameObject insbala=(GameObject)Instantiate(Bala, spawnPoint.position, spawnPoint.rotation);
  		insbala.GetComponent<Rigidbody>().AddForce(spawnPoint.forward*10);

	}

	// Use this for initialization
	void Start () 
	{
        posorig=transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
    // Each frame closes deltaTime times 4 of the gap, about 6.7 percent at 60 frames per second.
    this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,posorig,Time.deltaTime*4);
	}
}

using UnityEngine;

public class Casquillo : MonoBehaviour {

	public	AudioClip			Click;
	private	bool				Muerto;

	// Use this for initialization
	void Start () {
		// Integer ranges exclude the maximum: x is 2 or 3, y always 2.
		gameObject.GetComponent<Rigidbody>().AddForce(Random.Range(2,4),Random.Range(2,3), 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Muerto makes the click play only once.
		if(transform.position.y<0.51f && ! Muerto){
			Muerto=true;
			gameObject.GetComponent<AudioSource>().pitch=Random.Range(0.8f,1.2f);
			gameObject.GetComponent<AudioSource>().PlayOneShot(Click);
			Destroy(gameObject,0.5f);
		}
	}
}

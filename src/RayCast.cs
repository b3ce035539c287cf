/*
 * Handles touch input for the player's weapons. A press outside the edge strips and the bottom
 * fifth sets Pulsado. While it is held, Update casts a ray from the pointer and turns each weapon
 * object it finds by name toward the hit point. A release fires those weapons at the hit point,
 * gated by the TDisp cooldown. The M4A1 and Ak-47 spend the shared Balas count and reload through
 * YaRecargado, and the flamethrower spends Gasolina, which only RecibeGasolina adds.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayCast : MonoBehaviour {

	public GameObject zombie; 
	public GameObject blood; 
	public GameObject Vomito; 
	public GameObject bloodWound; 
	public GameObject Boca; 
	private int Cuenta=0; 
	public AudioClip Ruido;
	public GameObject PanelMuerto;
	private int CuentaCabeza=0; 

	private int NumeroVomitos;
	private int NumeroSangre;
	private bool Pulsado;
	/// <summary>
	/// Set by SetObjeto and 2 at start. Mode 0 blocks both the start of aiming on a press that hits
	/// something and every shot on release.
	/// </summary>
	private int ObjetoActual=2;
    private RaycastHit hit;
    /// <summary>
    /// Holds the time of the last shot, and 0 means ready. For example, after a shot at 10.00 s
    /// with TRecarga 0.10, a release at 10.05 s is ignored, and Update clears TDisp on the first
    /// frame after 10.10 s.
    /// </summary>
    private float TDisp;
    public Canvas CanvasObj;
    private float TRecarga=0.15f;
    private int Gasolina; 
    public GameObject Menu; 
    public UnityEngine.UI.Text infoGasolina; 
    public UnityEngine.UI.Text infoBalas;
    private int Balas=30;
    /// <summary>
    /// 0 means not reloading. The value 5 only marks a reload in progress, and YaRecargado puts it
    /// back to 0.
    /// </summary>
    private float TRecargando; 

    public void SetObjeto(int cual)
    {
      ObjetoActual=cual;
    }

    public void VomitaYa()
    {
      // The instance is parented to Boca, so it follows the mouth while it plays.
      GameObject vomitando=(GameObject)Instantiate(Vomito, Boca.transform.position, Boca.transform.rotation);
      vomitando.transform.parent=Boca.transform;
      GetComponent<AudioSource>().PlayOneShot(Ruido);
    }

    public void RecibeGasolina(int cuan)
    {
      Gasolina+=cuan;
      infoGasolina.text=Gasolina.ToString();
    }

    public void BajaSangre()
    {
      Debug.Log("baja sangre");
      // The counter is clamped at zero, so extra calls cannot push it negative.
      NumeroSangre--;
      if (NumeroSangre<0) NumeroSangre=0;
    }

    public void BajaVomito()
    {
      Debug.Log("baja vomito");
      NumeroVomitos--;
      if (NumeroVomitos<0) NumeroVomitos=0;
    }

    /// <summary>
    /// Only the four counters are reset. Ammo, fuel, mode and cooldown keep their values.
    /// </summary>
    public void Reinicia()
    {
      CuentaCabeza=0;
      Cuenta=0;
      NumeroVomitos=0;
      NumeroSangre=0;
    }

    void Update()

    {
        // The cooldown is cleared before input is read, so a release on the same frame can already
        // fire.
        if (TDisp>0)
        {
          if ((Time.time-TDisp)>TRecarga)
           TDisp=0;
        } 

        if (Pulsado)
        {
        // While the finger is in the bottom fifth, Update neither aims nor fires; a release there
        // only ends the press.
        if (Input.mousePosition.y < Screen.height/5) { Pulsado=!Input.GetMouseButtonUp(0); return; }

         // The default cooldown is 0.10 s. Holding the bow raises it to 1.0 s and moves the near
         // clip plane.
         TRecarga=0.10f; 
         GetComponent<Camera>().nearClipPlane=0.01f; 

         // The ray reaches 250 units. Each weapon found by name gets OrientaArma with the hit
         // point, and weapons not in the scene are skipped.
         if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,250))
         { 
            
            if (GameObject.Find("M4A1"))
                  GameObject.Find("M4A1").GetComponent("rifleasalto").SendMessage("OrientaArma",hit.point);

          if (GameObject.Find("LanzaLLamas"))
          {
            GameObject.Find("LanzaLLamas").GetComponent("lanzallamas").SendMessage("OrientaArma",hit.point);
          }

            if (GameObject.Find("Ak-47"))
                  GameObject.Find("Ak-47").GetComponent("rifleasalto").SendMessage("OrientaArma",hit.point);
         }

          // This runs every held frame even when the ray missed. It overwrites the 0.10 s cooldown
          // set above with 1.0 s while the bow is present.
          if (GameObject.Find("Arco"))
          {
                  if (hit.transform) GameObject.Find("Arco").GetComponent("rifleasalto").SendMessage("OrientaArma",hit.point);
                  TRecarga = 1.0f;  
                  GetComponent<Camera>().nearClipPlane=0.2f; 
          }
        }

        
        if (Input.GetMouseButtonDown(0))
        {
            if (CanvasObj.enabled==false) return; 
            if (Menu.active==true) return;
            // The outer side strips are kept for UI. Presses are ignored within a tenth of the
            // width of either edge; releases use a twelfth on the left.
            if (Input.mousePosition.x < Screen.width/10) return; 
            if (PanelMuerto.activeSelf) return; 
            if (Input.mousePosition.y < Screen.height/5) return; 
            if (Input.mousePosition.x > 9 * Screen.width/10) return; 
            // In mode 0, a press on something the ray hits does not start aiming.
            if ((ObjetoActual==0)&&(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,250))) return; 

           // With the bow, a press loads an arrow through CargaFlecha before aiming starts.
           if (GameObject.Find("Arco"))
           {
                  GameObject.Find("Arco").GetComponent("rifleasalto").SendMessage("CargaFlecha");
           }

            Pulsado=true;           
        }
        
        if (Input.GetMouseButtonUp(0))
        {
          if (CanvasObj.enabled==false) return; 
          // Pulsado is cleared before the zone checks, so a release anywhere ends the press while
          // the canvas is enabled.
          Pulsado=false;
          if (Input.mousePosition.y < Screen.height/5) return; 
           if (Input.mousePosition.x > 9 * Screen.width/10) return; 
           if (Input.mousePosition.x < Screen.width/12) return; 
                 if (Menu.active==true) return;

            // Mode 0 never fires.
            if (ObjetoActual==0) return; 

            // The label is set before this shot's decrement. Starting from 30, the first shot
            // shows 30 while the count becomes 29.
            infoBalas.text=Balas.ToString();

           // Firing needs a ready cooldown and a ray hit within 250 units. A release on empty
           // space does nothing.
           if ((TDisp==0)&&(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,250)))
             {
               if (GameObject.Find("M4A1"))
               {
               	 // The M4A1 and the Ak-47 share one magazine count of 30.
               	 if (Balas>0)
               	 {
               	 	GameObject.Find("M4_Anim").GetComponent("AnimaDisparo").SendMessage("Dispara");
                  	GameObject.Find("M4A1").GetComponent("rifleasalto").SendMessage("Dispara",hit.point);
                  	Balas--; 
                 }
                 else
                 {
                   // TRecargando is 0 when not reloading. Any other value blocks a second reload
                   // until YaRecargado runs 2.5 s later and refills to 30.
                   if (TRecargando==0)
                  {
                 	TRecargando=5;
                 	GameObject.Find("M4_Anim").GetComponent("AnimaDisparo").SendMessage("Recarga");
                 	Invoke("YaRecargado",2.5f);
                  }
                  }

               }
               if (GameObject.Find("Ak-47"))
               {
               	 if (Balas>0)
               	 {
               	  GameObject.Find("AK47_Anim").GetComponent("AnimaDisparo").SendMessage("Dispara");
                  GameObject.Find("Ak-47").GetComponent("rifleasalto").SendMessage("Dispara",hit.point);
                  Balas--;
                 }
                 else
                 {
                   if (TRecargando==0)
                  {
                 	TRecargando=5;
                 	GameObject.Find("AK47_Anim").GetComponent("AnimaDisparo").SendMessage("Recarga");
                 	Invoke("YaRecargado",2.5f);
                  }
                  }
               }

               // The bow fires with no ammo check, and its Dispara destroys the loaded arrow.
               if (GameObject.Find("Arco"))
               {
                  GameObject.Find("Arco").GetComponent("rifleasalto").SendMessage("Dispara",hit.point);
               }

              

               // The cooldown timestamp is set only in the else branch, so when LanzaLLamas is
               // present no cooldown starts for any weapon.
               if (GameObject.Find("LanzaLLamas"))
               {

                 // With no fuel the flamethrower does nothing; fuel only comes from
                 // RecibeGasolina.
                 if (Gasolina>0)
                 {
                 	GameObject.Find("LanzaLLamas").GetComponent("lanzallamas").SendMessage("Dispara");
                 
                 	Gasolina--;
                 	infoGasolina.text=Gasolina.ToString();
                  }
               }else
               TDisp=Time.time;                
             }
             
        }
        
    }

    /// <summary>
    /// TRecargando is not checked here. Each call schedules its own YaRecargado, so two quick
    /// presses refill twice, 2.5 s after each press.
    /// </summary>
    public void BtnRecarga()
    {
    	TRecargando=5;

    	if (GameObject.Find("M4_Anim")!=null)
    	 GameObject.Find("M4_Anim").GetComponent("AnimaDisparo").SendMessage("Recarga");

    	if (GameObject.Find("AK47_Anim")!=null)
     	 GameObject.Find("AK47_Anim").GetComponent("AnimaDisparo").SendMessage("Recarga");

    	Invoke("YaRecargado",2.5f);
    }

    /// <summary>
    /// This ends the reload and refills the shared count to 30 for whichever rifle is in use.
    /// </summary>
    public void YaRecargado()
    {
       TRecargando=0;
       Balas=30;
       infoBalas.text=Balas.ToString();
    }


void OnGUI()
{
}

	// Use this for initialization
	void Start () {

		// A missing "Musica" key reads as 0, so sound starts muted unless it was set to 1.
		if (PlayerPrefs.GetInt("Musica")==1)
      GetComponent<AudioSource>().mute=false; 
      else
      GetComponent<AudioSource>().mute=true; 
	}
}

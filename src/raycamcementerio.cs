/*
 * Moves the camera slowly backward along z, spawns skull objects every few seconds up to a cap,
 * aims and fires whichever rifle objects are present, and ends the stage once the camera passes z
 * = -19.5. ContaCalaveras counts skulls alive, raised on spawn and lowered by CalaveraMuerta,
 * while TotalCreadas counts every skull made. CalaveraTocada adds score and may raise the cap.
 * FinalEtapa shows the totals and saves a score, escape or Salir loads the "encasa" scene, and
 * ReiniciaNivel rewinds the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class raycamcementerio : MonoBehaviour
{

	private bool Pulsado;
	private int ObjetoActual=2;
 
    private RaycastHit hit;
    /// <summary>
    /// Time of the last shot; 0 means a new shot is allowed, and Update clears it 0.05 seconds
    /// after a shot.
    /// </summary>
    private float TDisp;

    public GameObject Calavera;
    public GameObject Calavera2;
    public UnityEngine.UI.Text Puntos;
    private int ContaCalaveras;
    private int iPuntos;

    private bool FinEtapa;
    /// <summary>
    /// Cap on skulls alive at once; it starts at 3, but ReiniciaNivel sets it to 4.
    /// </summary>
    private int MaxCalaveras=3;

    private int TotalCreadas;
    public UnityEngine.GameObject CartelIni;
    private Vector3 PosicionInicial;
    public GameObject PanelInfo;
    public UnityEngine.UI.Text TotalSkulls;
    public UnityEngine.UI.Text TotalKills;
    public AudioClip Beep;
    private float TiempoUp=2; 



    public GameObject Fusil;
    public GameObject Loading;
    public GameObject Canvasnormal;
    public GameObject PantallaRoja;
    private float TiempoRoja;
    public UnityEngine.AudioClip Queja;

    public void Start () 
    {
      iPuntos=0; 

      CartelIni.SetActive(true);
      PanelInfo.SetActive(false); 
      // Saved so ReiniciaNivel can put the camera back at the start.
      PosicionInicial=transform.position;
      Canvasnormal.SetActive(true); 
      Loading.SetActive(false); 
    }
 
    public void ReiniciaNivel()
    {      
      GetComponent<AudioSource>().PlayOneShot(Beep);      

      transform.position=PosicionInicial;
      MaxCalaveras=4; 
      TotalCreadas=0;
      iPuntos=0;
      ContaCalaveras=0;
      CartelIni.SetActive(true);
      PanelInfo.SetActive(false);
      FinEtapa=false;
      TiempoUp=2; 
      // The rifle reappears 2 seconds after a restart, having been hidden by FinalEtapa.
      StartCoroutine(MuestraArma());
    }

    public void ReciboDolor()
    {     
      TiempoRoja=Time.time;
      PantallaRoja.SetActive(true); 
      GetComponent<AudioSource>().PlayOneShot(Queja);
      // Each hit costs 2 points, and the score is clamped at zero.
      iPuntos-=2;
      if (iPuntos<0) iPuntos=0; 
    }

    public IEnumerator MuestraArma()
    {
      yield return new WaitForSeconds(2);
      Fusil.SetActive(true);
    }

    public void CalaveraMuerta()
    {
      ContaCalaveras--;
      // Keeps the live count from going negative if more deaths than spawns are reported.
      if (ContaCalaveras<0) ContaCalaveras=0;
    }

    public void CalaveraTocada(int valor)
    {
      iPuntos+=valor;  
      // Each time the score lands on a multiple of 20 the cap rises by one, e.g. from 18 plus 2 to
      // 20; a cap that would exceed 9 drops back to 6.
      if (iPuntos % 20==0) 
      {
      	MaxCalaveras++;
      	if (MaxCalaveras>9) MaxCalaveras=6; 
      }
    }

    public void FinalEtapa()
    {
        // Update calls this every frame once the camera passes the end, so the guard makes it run
        // only once.
        if (FinEtapa) return;
        FinEtapa=true; 

        TotalSkulls.text=TotalCreadas.ToString();
        PanelInfo.SetActive(true);
        Fusil.SetActive(false);
   
        // Calculo de destripados y despachurrados
        int Fin=(iPuntos*2)-(TotalCreadas-iPuntos); 
        // The result is twice the score minus the skulls not scored, e.g. score 10 with 14 spawned
        // gives 20 - 4 = 16, and score 2 with 12 spawned gives -6, clamped to 0.
        if (Fin<0) Fin=0;        
        TotalKills.text=Fin.ToString(); 

        // The result is added to the saved "puntos" total.
        PlayerPrefs.SetInt("puntos",PlayerPrefs.GetInt("puntos")+Fin);
        PlayerPrefs.Save();
    }


    public void Salir()
    {
      StartCoroutine(SalYa());
    }

    public IEnumerator SalYa()
    {
        Canvasnormal.SetActive(false); 
        Loading.SetActive(true); 
        GetComponent<AudioSource>().PlayOneShot(Beep); 
        // The short wait lets the beep start and the loading panel show before the scene changes.
        yield return new WaitForSeconds(0.2f); 
        if (GameObject.Find("publicidadadmob")) GameObject.Find("publicidadadmob").GetComponent("Menu").SendMessage("MuestraCompleto"); 
        Application.LoadLevel("encasa");   	
    }
  
    public void Update () {

       if (PantallaRoja.active==true)
       {
         // The red screen set by ReciboDolor is hidden about 0.1 seconds later.
         if ((TiempoRoja>0) && ((Time.time-TiempoRoja)>0.1f))
         {
           TiempoRoja=0; 
           if (PantallaRoja) PantallaRoja.SetActive(false); 
         }
       }

       // The camera moves back 0.1 units per second, so going from z = -10 to -19.5 takes about 95
       // seconds.
       if (transform.position.z >= -19.5f)
       {
         var PosCam=transform.position;
         PosCam.z-=Time.deltaTime*0.10f;
         transform.position=PosCam; 
       }else FinalEtapa(); 

       Puntos.text=iPuntos.ToString();

       if(Input.GetKeyDown("escape"))
       {
          Salir();          
       }

       if (TDisp>0)
       {
       	 if ((Time.time-TDisp)>0.05f)
           TDisp=0;
        } 

	     // After the first 2 seconds this holds for the whole of every third second (3–4, 6–7,
	     // ...), with no latch, so skulls can spawn on several frames of that second until the cap
	     // is reached.
	     if ((Time.timeSinceLevelLoad>2)&&( Mathf.FloorToInt(Time.timeSinceLevelLoad)% 3 == 0))
	     {
          if (!FinEtapa)
          {

               if (CartelIni.active==true) CartelIni.SetActive(false); 

	            if (ContaCalaveras<MaxCalaveras)
	            {
                  // No skulls are made in the last half unit before the stage ends.
                  if (transform.position.z>-19f) 
                  {
                    // Range gives 0 to 12, so 10 of 13 draws (3–12) make Calavera and 3 (0–2) make
                    // Calavera2.
                    var numero= UnityEngine.Random.Range(0, 13);
  
                    if (numero>2) Instantiate(Calavera);
                    else Instantiate(Calavera2); 

                    ContaCalaveras++;
                    TotalCreadas++;
                  }
	            }
          }
	     }

       // While the button is held, each rifle present is turned toward whatever the ray hits
       // within 10 units.
       if (Pulsado)
        {
         if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,10))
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

        }

        
        if (Input.GetMouseButtonDown(0))
        {
            // Presses in the bottom fifth of the screen (below 216 on a 1080-pixel screen) are
            // ignored, and return ends this Update, so such a press neither aims nor fires.
            if (Input.mousePosition.y < Screen.height/5) return; 
            Pulsado=true;           
        }
        

        if (Input.GetMouseButtonUp(0))
        {
          Pulsado=false;

           if (Input.mousePosition.y < Screen.height/5) return; 

           // A shot goes out only on release, and only after the previous shot's TDisp has been
           // cleared.
           if ((TDisp==0)&&(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,10)))
             {
               if (GameObject.Find("M4A1"))
               {
                  GameObject.Find("M4A1").GetComponent("rifleasalto").SendMessage("DisparaCem",hit.point); 
               }
               if (GameObject.Find("Ak-47"))
               {
                  GameObject.Find("Ak-47").GetComponent("rifleasalto").SendMessage("DisparaCem",hit.point);
               }
               TDisp=Time.time;                
             }          
        }
    }
}

/*
 * Tracks the player's health, score and death for a level, drives the health bar, hit flash and
 * death message, and spawns copies of a spider object on a timer. Start resets health to 1000 and
 * the score to 0. QuitaVida lowers health and calls Muere once it falls below 1, while SpiderGris
 * and QuitaPuntos change a float score that FixedUpdate shows as an integer. Awake picks the death
 * message's language from the system language. Retorna adds the score to the saved "puntos" value
 * and loads the "inicio" scene 1.5 seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections ;
using UnityEngine.UI;

public class Animation_S : MonoBehaviour {

	private bool isDead ;
	public UnityEngine.Animator anim;
    public UnityEngine.UI.Scrollbar BarraEnergia; 
    public UnityEngine.UI.Text NombreRotul;
    public UnityEngine.GameObject Spider;
    public UnityEngine.AudioClip RuidoImpacto;
    public UnityEngine.AudioClip RuidoAleatorio;
    public UnityEngine.AudioClip RuidoCaida;
    public UnityEngine.AudioClip RuidoBoton;
    public UnityEngine.Canvas CanvasObj;
    private bool Sonando;
    public UnityEngine.UI.Text Puntos;
    private float iPuntos;
    public UnityEngine.GameObject PanelInfo;
    public UnityEngine.GameObject[] ArmasJugador;
    public UnityEngine.UI.Text TextoInfo;

    /// <summary>
    /// Index into FrasesMsg; 1 is the English entry and is the fallback.
    /// </summary>
    private int idioma=1;
    public UnityEngine.GameObject PanelLoading;

    /// <summary>
    /// One entry per idioma value; the order must match the indexes chosen in Awake.
    /// </summary>
    private string[] FrasesMsg= new string[]{
   		"Los zombis te han matado. Pulsa para reintentar.",
      "The zombies killed you. Press to retry.",
      "Les zombies vous ont tué. Cliquez pour réessayer.",
      "Die Zombies Sie haben getötet. Klicken Sie erneut zu versuchen.",
      "Зомби вы убили. Нажмите, чтобы повторить попытку.",
      "Zombie zabiłeś. Kliknij, aby ponowić próbę.",
      "Os zumbis que você matou. Clique para tentar novamente..",
      "Gli zombie si hanno ucciso. Fare clic per riprovare.",
      "あなたが殺したゾンビ。再試行する場合にクリックします。"};

	
	public UnityEngine.GameObject PanelToca;
	public float Vida=1000; 

	/// <summary>
	/// Static, so it is shared by every instance and outlives a scene reload; Start sets it back to
	/// false, and QuitaVida ignores damage while it is true.
	/// </summary>
	public static bool Muerto=false;

    void Awake()
    {
      
      idioma=1; 

      // Languages not listed fall through to 1, the English message.
      if (Application.systemLanguage==SystemLanguage.English)
       	idioma=1;
      else
      if (Application.systemLanguage==SystemLanguage.Spanish)
       	idioma=0;
      else
      if (Application.systemLanguage==SystemLanguage.Catalan)
       	idioma=0;
      else
      if (Application.systemLanguage==SystemLanguage.Basque)
       	idioma=0;
      else
      if (Application.systemLanguage==SystemLanguage.French)
       	idioma=2;
      else
      if (Application.systemLanguage==SystemLanguage.Dutch)
       	idioma=1;
      else
      if (Application.systemLanguage==SystemLanguage.German)
       	idioma=3;
      else
      if (Application.systemLanguage==SystemLanguage.Russian)
       	idioma=4;
      else
      if (Application.systemLanguage==SystemLanguage.Polish)
       	idioma=5;
   else
      if (Application.systemLanguage==SystemLanguage.Portuguese)
       	idioma=6;
   else
      if (Application.systemLanguage==SystemLanguage.Italian)
       	idioma=7;
   else
      if (Application.systemLanguage==SystemLanguage.Japanese)
       	idioma=8;
      else
      	idioma=1; 
   }
   
	void Start ()
	{
	  BarraEnergia.size=1;
	  isDead=false;
    PanelToca.SetActive(false); 
    Vida=1000;
    // The bar shows health as a fraction of 1000, so a full 1000 gives size 1.
    BarraEnergia.size=Vida/1000;
	  Muerto=false;
    iPuntos=0;
	}

   public void Reinicia()
   {
      Retorna(); 
   }

    void FixedUpdate ()
    {
      // The score is a float, so it is floored for display: 12.9 shows as 12.
      Puntos.text=Mathf.FloorToInt(iPuntos).ToString(); 
    }

	public void Retorna()
	{
        GetComponent<AudioSource>().volume=1.0f;
        GetComponent<AudioSource>().PlayOneShot(RuidoCaida);

         PanelLoading.SetActive(true); 
          // This adds this run's score to the saved "puntos".
          PlayerPrefs.SetInt("puntos",PlayerPrefs.GetInt("puntos")+Mathf.FloorToInt(iPuntos));
          PlayerPrefs.Save();

         // The ad calls run only when an object named publicidadadmob exists, and reach its "Menu"
         // component by message name.
         if (GameObject.Find("publicidadadmob")!=null)
         {  
              GameObject.Find("publicidadadmob").GetComponent("Menu").SendMessage("MuestraCompleto");
              GameObject.Find("publicidadadmob").GetComponent("Menu").SendMessage("MuestraBanner");              
         }


		// The scene load waits 1.5 seconds so the sound plays and the loading panel is visible
		// first.
		StartCoroutine(SaleYa()); 
	}

	public IEnumerator SaleYa()
	{
      yield return new WaitForSeconds(1.5f);
	  Application.LoadLevel("inicio");		
	}	

	public void SpiderGris(int pt)
    {
      iPuntos+=pt; 
    }

    public void QuitaPuntos(int pt)
    {
      PanelToca.SetActive(true); 
      // The hit flash is hidden again 0.1 seconds later by CancelaPanel.
      Invoke("CancelaPanel",0.1f);
      iPuntos-=pt;
      // The score never goes below zero.
      if (iPuntos<0) iPuntos=0; 
    }

    public void QuitaVida(int pt)
    {
    	if (Muerto) return; 

     PanelToca.SetActive(true); 
     Invoke("CancelaPanel",0.12f); 

   	 Vida-=pt;
    	 // Any health under 1 counts as dead: with Vida 50 and pt 60, Vida becomes -10, is clamped
    	 // to 0, Muere runs and the bar drops to 0.
    	 if (Vida<1)
    	 {
    	 	Vida=0; 
    	 	Muere(); 
    	 }
      	BarraEnergia.size=Vida/1000;	
    }

    public void CancelaPanel()
     {
      PanelToca.SetActive(false); 
    }

	public void Muere()
	{
		  BarraEnergia.size=0;

		  // The bar is cleared on every call, but the death effects below run only once per level.
		  if (isDead) return; 

      	  isDead=Muerto=true; 
		  for (int g=0; g<ArmasJugador.Length;g++) ArmasJugador[g].SetActive(false);  
		  
		  GetComponent<AudioSource>().Stop(); 
		  GetComponent<AudioSource>().volume=1.0f;
          GetComponent<AudioSource>().PlayOneShot(RuidoCaida); 
          // The message is picked by the language index set in Awake.
          MuestraMsg(FrasesMsg[idioma]);
          if (GameObject.Find("publicidadadmob")) GameObject.Find("publicidadadmob").GetComponent("Menu").SendMessage("MuestraCompleto"); 	  
	}

	
	// Update is called once per frame
	void Update () 
	{
	  // Escape only returns while CanvasObj is enabled.
	  if (CanvasObj.enabled)
	  if(Input.GetKeyDown("escape"))
       {
          Retorna();
       }

      // After the first 2 seconds this is true during the first second of each 15-second span
      // (15–16, 30–31 and so on), and Sonando limits it to one sound and one spider per span; at
      // 15.3 s it fires, at 15.8 s it is skipped, and at 16.0 s the else branch resets Sonando.
      if ((Time.timeSinceLevelLoad>2)&&(Mathf.FloorToInt(Time.timeSinceLevelLoad%15)==0))
	  {
          if (Sonando==false)
		  {
			GetComponent<AudioSource>().pitch=UnityEngine.Random.Range(0.5f,1.2f);
      GetComponent<AudioSource>().volume=0.3f;
			GetComponent<AudioSource>().PlayOneShot(RuidoAleatorio);
			Sonando=true;
			// The clone appears at the template spider's position with this object's rotation.
			GameObject clone=(GameObject)Instantiate(Spider,Spider.transform.position,transform.rotation);
			clone.transform.Rotate(0,0.10F,0);
			clone.name="SpiderGris";
		  }
	  }else
	  {
	  	Sonando=false; 
	  	// Outside the window the pitch returns to normal after the random pitch set above.
	  	GetComponent<AudioSource>().pitch=1.0f; 
	  }
	}

    public void MuestraMsg(string info)
	{
	 TextoInfo.text=info; 
     PanelInfo.SetActive(true); 	
	} 

} // end of class

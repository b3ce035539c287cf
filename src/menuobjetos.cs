/*
 * Each weapon button stores an index (0 Rayo, 1 LanzaLLamas, 2 M4A1, 3 AK47, 4 Arco) and calls
 * ProcesaLeccion, which plays a click and applies the choice in Retardo 0.2 seconds later.
 * OcultaArmas hides or restores the weapon models as the object and shop toggles open and close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class menuobjetos : MonoBehaviour
{
    public GameObject Rifle;
    public GameObject AK47;
    public GameObject LanzaLLamas;
    public GameObject Arco;
    public Toggle MenuObj;
    public GameObject Panel;
    /// <summary>
    /// Indexed by the selected weapon number, so it needs at least five sprites.
    /// </summary>
    public Sprite[] Iconos;
    public Image IconoSup;
    private int ObjSeleccionado;
    public AudioClip SonidoBtn;
    public Toggle MenuTienda;
    public GameObject BotonJuegos;
    public GameObject PanelLoading;

    public virtual void Start()
    {
        this.IconoSup.sprite = this.Iconos[2];
        this.ObjSeleccionado = 2;
        PanelLoading.SetActive(false);
        // Start selects 2 and runs the same path as a button press, so the camera's RayCast
        // receives the initial weapon.
        this.ProcesaLeccion();
    }

    public virtual void BotonLanzaLLamas()
    {
        this.ObjSeleccionado = 1;
        this.ProcesaLeccion();
    }

    public virtual void BotonRayo()
    {
        this.ObjSeleccionado = 0;
        this.ProcesaLeccion();
    }

    public virtual void BotonM4A1()
    {
        this.ObjSeleccionado = 2;
        this.ProcesaLeccion();
    }

    public virtual void BotonAK47()
    {
        this.ObjSeleccionado = 3;
        this.ProcesaLeccion();
    }

    public virtual void BotonArco()
    {
        this.ObjSeleccionado = 4;
        this.ProcesaLeccion();
    }

    public virtual void ProcesaLeccion()
    {
        this.GetComponent<AudioSource>().PlayOneShot(SonidoBtn);
        this.Invoke("Retardo", 0.2f);
    }

    public virtual void Retardo()
    {
        // Runs 0.2 seconds after a selection: it updates the top icon, closes the object menu
        // toggle and passes the index to the RayCast component on Main Camera.
        this.IconoSup.sprite = this.Iconos[this.ObjSeleccionado];
        this.MenuObj.isOn = false;
        GameObject.Find("Main Camera").GetComponent("RayCast").SendMessage("SetObjeto", this.ObjSeleccionado);
    }

    public virtual void OcultaArmas()
    {
        this.GetComponent<AudioSource>().PlayOneShot(SonidoBtn);
        if (MenuObj.isOn || MenuTienda.isOn) 
        {
            this.Rifle.SetActive(false);
            this.AK47.SetActive(false);
            this.Arco.SetActive(false);
            this.LanzaLLamas.SetActive(false);
            if (this.MenuObj.isOn) this.Panel.SetActive(true);
        }
        // With both menus closed, only the selected model is shown, and the Rifle object serves
        // index 2 (M4A1). Index 0 has no model here, so choosing Rayo leaves all four hidden.
        if (!MenuObj.isOn && !MenuTienda.isOn)
        {
            if(ObjSeleccionado==2)this.Rifle.SetActive(true);
            if(ObjSeleccionado==1)this.LanzaLLamas.SetActive(true);
            if (ObjSeleccionado == 3) this.AK47.SetActive(true);
            if (ObjSeleccionado == 4) this.Arco.SetActive(true);
            this.Panel.SetActive(false);
        }
    }
    public virtual void MuestraArmas()
    {
        // Activates these two regardless of the current selection.
        this.Rifle.SetActive(true);
        this.LanzaLLamas.SetActive(true);
    }

    public virtual void Update()
    {
    }
}

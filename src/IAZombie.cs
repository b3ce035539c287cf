/*
 * Drives one zombie. On start it picks a walk or run gait and a matching agent speed. Every 2
 * seconds it then steers toward the object named "Destino", or, within 2 units of it, plays an
 * attack that sends "QuitaVida" to "gestionvida" 0.8 seconds later. Recibe counts hits, spawns
 * blood, briefly halts the agent and hides body pieces; past maxVidas it kills the zombie. Death
 * cancels all pending invokes and disables the agent, which ends the attack loop too.
 */
using UnityEngine;

public class IAZombie : MonoBehaviour
{
    private NavMeshAgent agente;
    private Animator anim;
    public Transform Destino;
    private int Impactos;
    private bool Muerto;
    public int maxVidas = 5;
    public GameObject Sangre;
    public GameObject Nariz;
    public GameObject Fuego;
    public GameObject Vomito;
    public Transform Boca;

    //Sounds
    public AudioClip sndImpacto;
    public AudioClip sndMuerte;
    public AudioClip sndAtaca;
    public AudioClip sndRuidoPota;
    private int TipoZom;
    public int TipoZombie = 3;
    private bool Final;
    public GameObject[] Trozos;
    public GameObject Gasolina;

    private void OnCollisionEnter(Collision obj)
    {
        Debug.Log(obj.gameObject.name);
    }
    public void Mequemo()
    {
        if (Fuego == null )
            return;
        Fuego.SetActive(true);
    }
    private void ApagaFuego()
    {
        Fuego.SetActive(false);
    }
    public void Reanda()
    {
        GetComponent<NavMeshAgent>().enabled = true;
    }
    void SubeCuerpo()
    {
        Vector3 position = transform.position;
        position.y += 0.07f;
        transform.position = position;
    }
    /// <summary>
    /// Each hit disables the agent for one second; Reanda turns it back on unless death cancels
    /// that invoke first.
    /// </summary>
    public void Recibe(Vector3 hit)
    {
        if (Muerto)
            return;
        GameObject.Find("gestionvida").GetComponent("Animation_S").SendMessage("SpiderGris",1);

        GameObject obj = (GameObject)Instantiate(Sangre, hit, Sangre.transform.rotation);
        obj.transform.parent = transform;
        obj.transform.Translate(Vector3.forward * 0.1f);
        obj.transform.rotation = Quaternion.Euler(180, 180, 0);
        Destroy(obj, 3);
        Debug.Log("recibe");
        anim.CrossFade("Impacto", 0.1f);
        GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);
        GetComponent<AudioSource>().PlayOneShot(sndImpacto);
        GetComponent<NavMeshAgent>().enabled = false;
        Invoke("Reanda", 1);
        Impactos++;
        // With the default maxVidas of 5, the sixth hit spawns the vomit effect under Boca and is
        // also the killing hit.
        if (Impactos==6)
           if (Boca != null)
           {
               var vomitando = (GameObject)Instantiate(Vomito, Boca.transform.position, Boca.transform.rotation);
               vomitando.transform.parent = Boca.transform;
               if (sndRuidoPota)
                   GetComponent<AudioSource>().PlayOneShot(sndRuidoPota);
           }
        // From the fourth hit, piece Impactos-4 is hidden while Impactos-3 is below the piece
        // count; with four pieces, hits 4, 5 and 6 hide indices 0, 1 and 2, and the last piece
        // waits for death.
        if (Impactos>3 && (Impactos-3<Trozos.Length) && Trozos.Length>0)
           if (Trozos[Impactos-4] != null)
               Trozos[Impactos - 4].SetActive(false);
        if (Impactos>maxVidas)
        {
            if (Trozos.Length>0)
                   Trozos[Trozos.Length - 1].SetActive(false);
            if (Nariz != null )
                Nariz.SetActive(false);
            if (GetComponent<Rigidbody>() != null)
                 GetComponent<Rigidbody>().isKinematic = false;
            GameObject.Find("gestionvida").GetComponent("Animation_S").SendMessage("SpiderGris", 10);
            GetComponent<AudioSource>().PlayOneShot(sndMuerte);
            Muerto = true;
            GetComponent<CapsuleCollider>().enabled = false;
            anim.SetBool("Anda",false);
            // Cancelling here stops Posiciona and any pending Reanda or AtacaRet, so a dead zombie
            // neither moves nor deals damage.
            CancelInvoke();
            if (agente.isActiveAndEnabled)
                agente.Stop();
            agente.enabled = false;

            anim.SetBool("Muerte1", true);
            // SubeCuerpo lifts the body 0.07 units 0.2 seconds into the death animation, and the
            // object is destroyed 4 seconds after death.
            Invoke("SubeCuerpo", 0.2f);
            Destroy(this.gameObject, 4);
            // Integer Random.Range excludes its upper bound, so values 6 to 9 give the fuel drop a
            // 4 in 10 chance.
            if (TipoZombie == 3 && Random.Range(0,10)>5)
            {
                Instantiate(Gasolina, hit, Gasolina.transform.rotation);
            }
        }

    }
    void Start()
    {
        // TipoZom is 0 to 3, so 0 and 1 walk and 2 and 3 run.
        TipoZom = Random.Range(0,4);
        anim = GetComponent<Animator>();
        agente = GetComponent<NavMeshAgent>();
        Destino = GameObject.Find("Destino").transform;
        GetComponent<NavMeshAgent>().enabled = true;

        // Agent speed is derived from the animator Speed with factor 2 or 5 for walking and 8 for
        // running, so a run Speed of 0.4 gives 3.2.
        if (TipoZom<2)
        {
            anim.SetFloat("Speed", Random.Range(0.15f, 0.2f));
            if (Random.Range(0,10)>5)
            {
                anim.SetBool("Anda", true);
                agente.speed = anim.GetFloat("Speed") * 2;
            }
            else
            {
                anim.SetBool("Anda2", true);
                agente.speed = anim.GetFloat("Speed") * 5;
            }
        }
        else
        {
            anim.SetFloat("Speed", Random.Range(0.3f, 0.5f));
            anim.SetBool("Corre", true);
            anim.SetFloat("Direction",0);
            agente.speed = anim.GetFloat("Speed") * 8;
        }
        InvokeRepeating("Posiciona",0.1f,2);
        if (Nariz != null)
            if (Random.Range(0, 10)>5)
                Nariz.SetActive(false);
    }

    private void Posiciona()
    {
        // Within 2 units, if a "PanelFinal" object exists the zombie freezes and stops polling;
        // otherwise it faces the target on the horizontal plane and attacks again on each 2-second
        // tick.
        if (Vector3.Distance(Destino.position, transform.position)<2)
        {
            if (GameObject.Find("PanelFinal"))
            {
                Final = true;
                if (agente.enabled == true)
                {
                    agente.Stop();
                }
                anim.SetBool("Anda", false);
                anim.SetBool("Corre", false);
                anim.SetFloat("Speed", 0);
                anim.SetFloat("Direction", 0);

                CancelInvoke("Posiciona");
                return;
            }
            anim.SetBool("Anda", false);
            anim.SetBool("Corre", false);
            Vector3 targetPosition = new Vector3(Destino.position.x, transform.position.y, Destino.position.z);
            transform.LookAt(targetPosition);
            GetComponent<AudioSource>().pitch = Random.Range(0.8f, 1.2f);
            GetComponent<AudioSource>().PlayOneShot(sndAtaca);
            if (Random.Range(0,10)>4)
                anim.CrossFade("Attack",0.2f);
            else
                anim.CrossFade("Attack2", 0.2f);
            // Damage lands 0.8 seconds after the attack starts, and only if death has not
            // cancelled it.
            Invoke("AtacaRet", 0.8f);
        }
        else
            if (!Final)
            if (agente.isActiveAndEnabled)
                agente.SetDestination(Destino.position);
    }

    private void AtacaRet()
    {
        GameObject.Find("gestionvida").GetComponent("Animation_S").SendMessage("QuitaVida", 80);
    }
    void Update()
    {

    }
}

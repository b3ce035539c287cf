/*
 * Spawns a random zombie prefab at a random spawn point every 10 seconds unless the death panel is
 * showing or too many enemies are tagged; that cap starts at 7 and rises by one each minute.
 */
using UnityEngine;
using UnityEngine.UI;

public class IASpawnerzomb : MonoBehaviour
{
    public GameObject[] ZombiesToSpan;
    public GameObject[] Zombies;
    private int Cuantos;
    private int Limite=7;
    public Animator MascotaAnim;
    public GameObject PanelMuerto;


    void Start()
    {
        InvokeRepeating("GeneraZombie",1,10);
        InvokeRepeating("IncrementaTiempo", 60, 60);
    }
    void IncrementaTiempo()
    {
        Limite++;
    }
    void GeneraZombie()
    {
        if (PanelMuerto.activeSelf)
           return;
        Cuantos = GameObject.FindGameObjectsWithTag("Enemigo").GetLength(0);
        // Spawning continues while the count is at most Limite, so with Limite 7 and seven enemies
        // alive an eighth is still made.
        if (Cuantos > Limite)
            return;
        GameObject newZombie = Zombies[Random.Range(0, Zombies.Length)];
        if (newZombie != null)
            Instantiate(newZombie,ZombiesToSpan[Random.Range(0, ZombiesToSpan.Length)].transform.position,newZombie.transform.rotation);
    }
}

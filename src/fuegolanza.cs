/*
 * Reacts to flame particles hitting objects. Enemigo-tagged targets get Recibe at their own
 * position plus Mequemo, while a Zombie-tagged hit signals the object named zombie rather than the
 * collided one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class fuegolanza : MonoBehaviour
{
    public virtual void OnParticleCollision(GameObject other)
    {
        Debug.Log(other.tag);
        if (other.transform.gameObject.tag == "Enemigo")
        {
            other.GetComponent("IAZombie").SendMessage("Recibe", other.transform.position);
            other.GetComponent("IAZombie").SendMessage("Mequemo");
        }
        if (other.tag == "Zombie")
            GameObject.Find("zombie").GetComponent("Animation_S").SendMessage("Mequemo");
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}

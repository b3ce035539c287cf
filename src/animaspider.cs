using System;
using UnityEngine;
using UnityEngine.UI;


public class animaspider : MonoBehaviour
{
    public virtual void Recibe()
    {
        // The spider that is hit is removed.
        Destroy(this.gameObject);
    }
}

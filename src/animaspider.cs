using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public partial class animaspider : MonoBehaviour
{
    public virtual void Recibe()
    {
        // The spider that is hit is removed.
        Destroy(this.gameObject);
    }
}

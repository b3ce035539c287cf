// Stand-in for the ad service's script ("Menu" on "publicidadadmob"): ads are not rebuilt, so each
// request is only logged.
using UnityEngine;

public class Menu : MonoBehaviour
{
    public void MuestraCompleto()
    {
        Debug.Log("ad: full screen");
    }

    public void MuestraBanner()
    {
        Debug.Log("ad: banner");
    }
}

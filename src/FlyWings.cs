/*
 * Oscillates the wings' local z scale between -0.5 and 1 by ping-ponging Time.time times freq over
 * 0 to 1, so with freq 12 one full flap takes 1/6 second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class FlyWings : MonoBehaviour
{
    public Transform wings;
    public float freq;
    private float upSize;
    private float downSize;
 
    public FlyWings()
    {
        freq = 12;
        upSize = 1;
        downSize = -0.5f;
    }

    public virtual void Update()
    {
		float size = this.upSize - this.downSize;
		float currSize = (Mathf.PingPong(Time.time * this.freq, 1) * size) + this.downSize;
		Vector3 scale = wings.localScale;
		scale.z = currSize;
		wings.localScale = scale;
    }
}

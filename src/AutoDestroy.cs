/*
 * Destroys its GameObject once the ParticleSystem fetched in Awake reports stopped, checked every
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class AutoDestroy : MonoBehaviour
{
    public ParticleSystem tmpPtclObj;

    public virtual void Awake()
    {
        this.tmpPtclObj = this.GetComponent<ParticleSystem>();
    }

    public virtual void Update()
    {
		if (this.tmpPtclObj.isStopped)
			Destroy(this.gameObject);
    }
}

/*
 * Plays this particle system while the parent Plug is plugged in and stops it otherwise, checked
 * every frame.
 */
using UnityEngine;

public class CornParticle : MonoBehaviour {
	void Update () {
        if (transform.parent.GetComponent<Plug>().pluged_in)
            GetComponent<ParticleSystem>().Play();
        else
            GetComponent<ParticleSystem>().Stop();
	}
}

/*
 * Plays one child effect at a time: Play stops and hides every child, then shows child idx and
 * plays its particle system. Every child needs a ParticleSystem, and idx must be a valid child
 * position.
 */
using UnityEngine;

public class EffectTestManager : MonoBehaviour
{
    public void Play(int idx)
    {
        foreach (Transform effect in transform)
        {
            effect.gameObject.GetComponent<ParticleSystem>().Stop();
            effect.gameObject.SetActive(false);
        }

        transform.GetChild(idx).gameObject.SetActive(true);
        transform.GetChild(idx).gameObject.GetComponent<ParticleSystem>().Play();
    }
}

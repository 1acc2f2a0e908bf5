/*
 * Each frame, hides the parent object once this particle system has stopped.
 */
using UnityEngine;

public class ParticleObject : MonoBehaviour
{

    void Update()
    {
        if (GetComponent<ParticleSystem>().isStopped)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}

/*
 * Each time the object is enabled, changes its particle system's start size from StartSize to
 * EndSize over PlayTime seconds.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffect_SetSize : MonoBehaviour
{

    public float StartSize = 1;
    public float EndSize = 0.1f;
    public float PlayTime = 0.25f;
    void OnEnable()
    {
        StartCoroutine(Play(StartSize, EndSize, PlayTime));
    }
    IEnumerator Play(float s, float e, float t)
    {
        ParticleSystem p = GetComponent<ParticleSystem>();
        float count = 0f;
        while (count < t)
        {
            p.startSize = Mathf.Lerp(s, e, count / t);
            // Waits one frame before adding delta time, then sets EndSize exactly once the loop
            // ends.
            yield return 0;
            count += Time.deltaTime;
        }
        p.startSize = e;
    }
    // Update is called once per frame
    void Update()
    {

    }
}

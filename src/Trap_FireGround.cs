/*
 * Turns on every fire ejector, waits StartDealy, then creates an explosion at each ejector in
 * turn, EjectorDealy apart. The order is from the list's end to its start when RtoL is set. It
 * then waits StartDealy again and repeats while isPlay is true, or else hides the ejectors.
 * LoadObject, run from the inspector's context menu, rebuilds the list from the children sorted by
 * ascending x, which is what gives the list order its left-to-right meaning.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class Trap_FireGround : Trap
{
    public bool isPlay = false;
    public float StartDealy = 0.5f;
    public float EjectorDealy = 0.2f;
    public ExplosionBase CreateExplosion;
    public List<Transform> FireEjectors = new List<Transform>();
    public bool RtoL = true;

    // Use this for initialization
    void Start()
    {
        foreach (Transform trs in FireEjectors)
        {
            trs.gameObject.SetActive(false);
        }
        if (isPlay)
        {
            Play();
        }
    }

    void Play()
    {
        StartCoroutine(DoPlay());
    }

    IEnumerator DoPlay()
    {
        foreach (var f in FireEjectors)
        {
            f.gameObject.SetActive(true);
        }
        // The increment runs after the yield returns, so each wait lasts at least StartDealy
        // seconds of frame time.
        for (float i = 0f; i < StartDealy; i += Time.deltaTime)
        {
            yield return 0;
        }
        if (RtoL)
        {
            // After LoadObject, the last index holds the largest x, so this walk starts at the
            // rightmost ejector.
            for (int i = FireEjectors.Count - 1; i >= 0; i--)
            {
                Transform trs = FireEjectors[i];
                CreateExplosion.CreateAI(null, trs.position, this.Dmg, 0.8f, Vector3.zero);

                for (float j = 0; j < EjectorDealy; j += Time.deltaTime)
                {
                    yield return 0;
                }
            }
        }
        else
        {
            for (int i = 0; i < FireEjectors.Count; i++)
            {
                Transform trs = FireEjectors[i];
                CreateExplosion.CreateAI(null, trs.position, this.Dmg, 0.8f, Vector3.zero);

                for (float j = 0; j < EjectorDealy; j += Time.deltaTime)
                {
                    yield return 0;
                }
            }
        }

        for (float i = 0f; i < StartDealy; i += Time.deltaTime)
        {
            yield return 0;
        }
        // isPlay is read only at the end of a cycle. Clearing it mid-cycle lets the cycle finish,
        // then hides the ejectors.
        if (isPlay)
        {
            Play();
        }
        else
        {
            foreach (var f in FireEjectors)
            {
                f.gameObject.SetActive(false);
            }
        }
    }

    [ContextMenu("Load")]
    void LoadObject()
    {
        // Clearing first means the list reflects only the current children.
        FireEjectors.Clear();

        List<Transform> TmpFireEjectors = new List<Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform trs = transform.GetChild(i);
            FireEjectors.Add(trs);
        }
        // A selection sort that repeatedly moves the child with the smallest x (held in maxField)
        // into the new list. For xs 3, -1, 2 it gives -1, 2, 3.
        while (FireEjectors.Count > 0)
        {

            Transform maxField = FireEjectors[0];

            foreach (var f in FireEjectors)
            {
                if (f.position.x < maxField.position.x)
                {
                    maxField = f;
                }
            }

            TmpFireEjectors.Add(maxField);
            FireEjectors.Remove(maxField);
        }
        FireEjectors = TmpFireEjectors;
    }
}

/*
 * A switch puzzle: at start each switch gets a random target of 1 or -1, shown by flipping its
 * tip's x scale. Once every switch's value matches its target, the listed objects are spawned, the
 * switch components are removed, and this component removes itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SwitchGame : MonoBehaviour
{
    public List<sub> Switchs = new List<sub>();
    [Serializable]
    public class sub
    {
        public SwitchObject sw;
        public float answer;
        public Transform Tip;
    }
    public List<GameObject> CreateObjects;

	void Start ()
    {
        foreach (var s in Switchs)
        {
            float answer = 1;
            if (UnityEngine.Random.Range(0f, 1) < 0.5f)
                answer = -1;
            s.answer = answer;
            Vector3 vec = s.Tip.localScale;
            vec.x = vec.x * answer;
            s.Tip.localScale = vec;
        }
	}
	void Update ()
    {
        // Any single mismatch ends the check for this frame.
        foreach (var s in Switchs)
            if (s.sw.Value != s.answer)
                return;
        foreach (var obj in CreateObjects)
            PropSystem.AddObject(obj, obj.transform.position,false);
        foreach (var s in Switchs)
            Destroy(s.sw);
        Sound.Play("FindBonus");
        // Removing this component stops Update, so the reward spawns only once.
        Destroy(this);
	}
}

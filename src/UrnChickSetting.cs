/*
 * On Awake, clones each listed urn under this object as an inactive, touchable NPC item driven by
 * this object's GameAI, with Projection turned off. It then pushes isRandomUrn to the attach
 * actions among the children.
 */
using UnityEngine;

public class UrnChickSetting : MonoBehaviour {

    public Prop_Urn[] UrnList;
    public bool isRandomUrn = true;

    void Awake()
    {
        foreach (var e in UrnList)
        {
            GameObject nounObject = GameObject.Instantiate(e.gameObject) as GameObject;
            
            GameNpcItem gnpc = nounObject.AddComponent<GameNpcItem>();
            gnpc.NpcAI = GetComponent<GameAI>();
            gnpc.ForcedEvent = "ItemRemove";

            gnpc.isHitTip = false;
            gnpc.TouchLayer = 1;

            Projection prj = nounObject.GetComponent<Projection>();
            if (prj != null)
                prj.enabled = false;

            // Parenting after Instantiate and then setting scale to one gives every clone unit
            // local scale, whatever this object's scale is.
            nounObject.transform.SetParent(transform);
            nounObject.transform.localScale = Vector3.one;
            nounObject.SetActive(false);
        }

        //全部設定為隨機取出骨灰罈
        foreach (var act in GetComponentsInChildren<GameAIAction_AttachNpcItem>())
        {
            // GetComponentsInChildren without arguments reaches only actions on active objects, so
            // actions under inactive children keep their own setting.
            act.isRandomUrn = isRandomUrn;
        }
    }
}

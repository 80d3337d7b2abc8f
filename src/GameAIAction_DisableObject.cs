/*
 * Turns off every current sensor target. With HideMesh it disables all child renderers and leaves
 * the object active; otherwise it deactivates the whole GameObject.
 */
using UnityEngine;

public class GameAIAction_DisableObject : GameAIAction
{
    public  bool HideMesh;
    protected override void Action(GameAI ai, float time)
    {
        for (int i = 0; i < Sensor.TargetList.Count; i++)
        {
            if (HideMesh)
            {
                Renderer[] rs = Sensor.TargetList[i].gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in rs) r.enabled = false;
            }
            else Sensor.TargetList[i].gameObject.SetActive(false);
        }
    }
}

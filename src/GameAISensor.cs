/*
 * Sensors fill a single result object that each sensor keeps and reuses. The base GetDetection
 * only clears it; subclasses call it first and then fill in targets. GameAISensorResult can also
 * pick the nearest of its listed targets as the target position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAISensor : MonoBehaviour {
    public float SensorRange = 0;
    /// <summary>
    /// The same instance is returned on every call, so a result held from an earlier call is reset
    /// by the next detection.
    /// </summary>
    public GameAISensorResult SensorData = new GameAISensorResult();
    public virtual GameAISensorResult GetDetection(GameAI ai)
    {
        // Clearing first keeps values from the previous detection from leaking into this one.
        SensorData.Clear();
        return SensorData;
    }
}
    
public class GameAISensorResult
{
    public bool isFindTarget = false;
    public GameObject Target = null;
    public Vector2 TargetPosition = Vector2.zero;
    public string Group;
    public bool inGroup = false;
    public List<GameObject> TargetList = new List<GameObject>();

    //更新最近目標的位置
    public void UpdatePosition(GameAI ai)
    {
        if (TargetList.Count > 0)
        {
            Vector2 targetPos = Vector2.zero;
            // Targets 99999 or more away are never picked, and the 2D distance ignores depth.
            float distance = 99999;
            for (int i = 0; i < TargetList.Count; i++)
            {
                // Null entries, such as destroyed targets, are skipped; if every entry is null,
                // the position ends up at zero.
                if (TargetList[i] == null)
                    continue;
                    
                var p = TargetList[i].transform.position;
                var dis = Vector2.Distance(ai.Position,p);
                if(dis < distance){
                    distance = dis;
                    targetPos = p;
                }
            }
            TargetPosition = targetPos;
        }
        else
        {
            // With no targets, the position falls back to the AI itself.
            TargetPosition = ai.Position;
        }

    }

    /// <summary>
    /// 還原
    /// </summary>
    public void Clear()
    {
        isFindTarget = false;
        TargetList.Clear();
        Target = null;
        TargetPosition = Vector2.zero;
        Group = string.Empty;
        inGroup = false;
    }
}

/*
 * Holds one group activation: the group, the skill, the scoring and end-time fields, and an
 * optional receiver that gets values by SendMessage.
 */
using UnityEngine;

public class FallingSymbolRespond  {
    public FallingSymbolGroup Group;
    public Data_Skill skill;
    public float EndTime;
    public float Score = 0;
    public float MaxScore;
    public GameObject SendMsgObj;
    public string SendMsg;

    public void DoSendMsg(float val)
    {
        if(SendMsgObj != null)
        {
            // With DontRequireReceiver, a target without that method is not treated as an error.
            SendMsgObj.SendMessage(SendMsg, val, SendMessageOptions.DontRequireReceiver);
        }
    }
}

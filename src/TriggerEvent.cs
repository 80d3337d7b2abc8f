/*
 * When a collider carrying an AllyUnit enters this trigger, sends Msg to BehaviourObj and then
 * destroys this object, so it fires once.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
    public MonoBehaviour BehaviourObj;
    public string Msg;


    void OnTriggerEnter2D(Collider2D other)
    {
        AllyUnit unit = other.GetComponent<AllyUnit>();
        if (unit == null) {
            return;
        }

        // DontRequireReceiver means no error is raised when nothing on BehaviourObj handles Msg.
        BehaviourObj.SendMessage(Msg, SendMessageOptions.DontRequireReceiver);

        Destroy(this.gameObject);
    }
}

/*
 * Empty marker component for prefabs that DramaActor can spawn as its Actor.
 */
using UnityEngine;

public class DramaActorData : MonoBehaviour
{

}

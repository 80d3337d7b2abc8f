/*
 * Acts as a pressure plate. About every 0.1 seconds it checks whether any living AI's position
 * lies inside its own Collider2D. When that answer changes, it swaps the sprite, reports Key to
 * TrapSystem, and sends OnBoardDown or OnBoardUp to the scripts on itself and its children, which
 * is how the other traps react to a press. Start must cache spr and Area before the coroutine
 * reads them.
 */
using UnityEngine;
using System.Collections;

public class Trap_Board : Trap {
    private bool isUnitIn = false;
    public Sprite Texture_Up;
    public Sprite Texture_Down;

    Collider2D Area;
    SpriteRenderer spr;
    /// <summary>
    /// Makes the "GameStepButton" collection fire only on the first press of this plate.
    /// </summary>
    private bool isStep = false;



	// Use this for initialization
	void Start () {
        spr = GetComponent<SpriteRenderer>();
        Area = GetComponent<Collider2D>();
        StartCoroutine(CheckCollider());
	}

    IEnumerator CheckCollider()
    {
        isStep = false;

        while (true)
        {
            // The counter is updated after the yield, so the wait lasts at least 0.1 seconds of
            // frame time.
            for (float i = 0f; i < .1f; )
            {
                yield return 0;
                i += Time.deltaTime;
            }

            bool isIn = false;

            for (int i = 0; i < GameAISystem.AIList.Count; i++)
            {
                GameAI ai = GameAISystem.AIList[i];
                if (ai == null)
                {
                    continue;
                }

                if (ai.isDead)
                {
                    continue;
                }

                if (Area.OverlapPoint(ai.transform.position))
                {
                    isIn = true;
                    // One AI inside is enough to hold the plate down, so the scan stops at the
                    // first hit.
                    break;
                }
            }

            // Acting only on a change means each press and release is handled once, not on every
            // poll.
            if (isUnitIn != isIn)
            {
                isUnitIn = isIn;
                if (isUnitIn)
                {
                    spr.sprite = Texture_Down;
                    TrapSystem.OnEventDown(Key);
                    // Component.SendMessage reaches every script on that component's GameObject. A
                    // GameObject with several MonoBehaviours therefore gets the message once per
                    // script, and the receivers guard themselves with their own flags.
                    foreach (MonoBehaviour target in GetComponentsInChildren<MonoBehaviour>())
                    {
                        target.SendMessage("OnBoardDown", SendMessageOptions.DontRequireReceiver);
                    }
                    if (!isStep)
                    {
                        isStep = true;
                        InformationCollectionSystem.Collection("GameStepButton", 1);
                    }
                    
                    StopTip();
                }
                else
                {
                    spr.sprite = Texture_Up;
                    TrapSystem.OnEventUp(Key);
                    foreach (MonoBehaviour target in GetComponentsInChildren<MonoBehaviour>())
                    {
                        target.SendMessage("OnBoardUp", SendMessageOptions.DontRequireReceiver);
                    }
                }

            }
        }
    }

	// Update is called once per frame
	void Update () {
	}
}

/*
 * A breakable urn that the player can drag by holding a touch, paying mana once per second of
 * dragging. It breaks when it comes back down to ground height, or, if HitEnemyBreak is set, when
 * a unit of another group is within 1 unit. Breaking spawns a random effect urn and an optional
 * explosion, coins, food and a dropped item, records an information key, may shake the camera, and
 * deactivates the object. OnInputStay builds up Force, and Update applies and damps it. Update
 * checks the break conditions only once isGroundEventActive has been set by release or by running
 * out of mana.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Prop_Urn : DmgableObj
{
    private bool isGroundEventActive;
    public int CreateCoinMin;
    public int CreateCoinMax;
    public GameUnitState AttachState;
    public float AttachStateRate;
    public int CreateFood;
    public float KonkBack;
    //Objects be created
    public ExplosionBase CreateObj;
    private bool isCostManaCd = false;
    public Data_Item DropItem;

    /// <summary>
    /// Looked up again on every access rather than cached.
    /// </summary>
    private TargetableObject Tobj
    {
        get { return GetComponent<TargetableObject>(); }
    }

    bool isNoMana;
    private Vector3 Force = Vector3.zero;

    public Vector3 DragOffest = Vector3.zero;
    public float DragMana = 0.1f;
    public override void OnInputStay()
    {

        // After a failed mana payment, dragging stays blocked until OnBreak clears this flag.
        if (isNoMana)
            return;

        if (!isActiveAndEnabled)
            return;

        // When no paid second is running, this call only tries to pay. The pull itself starts on
        // the next call, after CostManaCd has set isCostManaCd.
        if (!isCostManaCd)
        {
            if (ManaSystem.Cost(DragMana))
            {
                DamageDisplay.Display("Drag", transform.position, Color.white, true);
                Sound.Play("SkillCast");
                StartCoroutine(CostManaCd());
            }
            else
            {
                isNoMana = true;
                // If the urn is held above ground height when mana runs out, it is armed to break
                // once it falls back.
                if (transform.position.y > 2.01f)
                    isGroundEventActive = true;
            }
            return;
        }
        else
        {
            // Gravity is cleared on every drag call so the urn follows the touch instead of
            // falling.
            GetComponent<Projection>().Gravity.GraviteForce = Vector3.zero;
            Vector3 offest = touchPositionWorld + DragOffest;
            offest.z = transform.position.z;
            // Each call adds the gap to the touch point. Update moves by Force*deltaTime and keeps
            // 90% of Force per frame, so the pull fades once the touch stops.
            Force += (offest - transform.position);
            return;
        }
    }
    private IEnumerator CostManaCd()
    {
        isCostManaCd = true;
        for (float i = 0; i < 1; i += Time.deltaTime)
            yield return 0;
        isCostManaCd = false;
    }
    public override void OnInputUp()
    {
        isGroundEventActive = true;
    }
    public bool shake;
    private void OnBreak()
    {
        isGroundEventActive = false;
        isNoMana = false;
        // Stops any running payment coroutine so a reused object does not start with a stale
        // isCostManaCd.
        StopAllCoroutines();
        isCostManaCd = false;
        if (PlaySound != null)
            Sound.Play(PlaySound, transform.position, PlaySound.length, 1);
        else
            Sound.Play("UrnBreak");
        OnCreateObj();
        // The integer Random.Range excludes its max, so Min 2 and Max 5 give 2 to 4 coins, and Min
        // equal to Max always gives Min.
        int CoinCount = UnityEngine.Random.Range(CreateCoinMin, CreateCoinMax);
        if (CoinCount > 0)
            CoinSystem.CreateCoin(transform.position, CoinCount);
        for (int i = 0; i < CreateFood; i++)
            FoodSystem.CreateFood(transform.position);

        gameObject.SetActive(false);
        if(DropItem != null)
            ItemDropSystem.Drop(DropItem, transform.position);
        if (BreakAddIC.Length > 0)
            InformationCollectionSystem.Collection(BreakAddIC, 1);
        if (shake)
            StageCamera.Shake(0.3f, 0.08f);
    }
    void OnCreateObj()
    {
        if (RandomEffect.Count > 0)
        {
            var r = RandomEffect[UnityEngine.Random.Range(0, RandomEffect.Count)];
            var obj = PropSystem.AddObject(r.gameObject, transform.position, true);
            // The chosen urn prefab is spawned and told to break at once, so its own drops and
            // effects run as well.
            obj.SendMessage("OnBreak", SendMessageOptions.DontRequireReceiver);
        }

        if (CreateObj == null)
            return;
        CreateObj.CreateAI(Tobj, transform.position, Dmg, KonkBack, Vector3.zero, AttachState, AttachStateRate);
    }
    public List<Prop_Urn> RandomEffect = new List<Prop_Urn>();
    public AudioClip PlaySound;
    public string BreakAddIC = string.Empty;
    public bool HitEnemyBreak = true;
    private void Update()
    {
        transform.position += Force * Time.deltaTime * 1;
        Force = Force * 0.9f;
        if (isGroundEventActive)
        {
            // 2.01 is the same ground height that OnInputStay checks.
            if (transform.position.y <= 2.01f)
            {
                OnBreak(); return;
            }

            if (HitEnemyBreak && GameAISystem.CheckOtherGroupDistance(transform.position, 1, Tobj.Group))
            {
                OnBreak(); return;
            }
        }
    }
}

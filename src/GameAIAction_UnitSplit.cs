/*
 * Splits the AI into new units spawned as a team at an offset from itself or from the sensor
 * target. The spawn goes through the ally list for allies and through enemy summoning otherwise.
 * Each new unit can copy the parent's scale, take scaled damage, get 70% of the parent's current
 * HP, and receive a random launch force and facing. It can also be set to use the parent as its
 * proxy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAIAction_UnitSplit :GameAIAction  {
    public bool SetScale;
    public bool SetHP;
    public bool SetDamage;
    public float SetDamageScale = 1;
    public List<TargetableObject> Create = new List<TargetableObject>();
    public Vector3 Offset;

    public Vector2 CreateForceMin;
    public Vector2 CreateForceMax;

    public bool isCreateSensor;
    public bool DropItem;
    public bool SetProxy;

    public bool flipFace;
    protected override void Action(GameAI ai, float time)
    {
        EnemyTeam team = null;
        // The offset's x is mirrored by facing, so an x of 1 spawns behind the AI when it faces
        // left.
        Vector3 pos = Offset;
        
        float face = (ai.pj.FaceForward.x>0)?1:-1;
        pos.x = pos.x*face;
        // The sensor position is 2D, so in that case the spawn depth comes only from Offset.z.
        Vector3 targetPos = isCreateSensor?(Vector3)Sensor.TargetPosition:ai.transform.position;
        // Only the exact group name "Ally" spawns allies; any other group spawns enemies, which
        // can drop items.
        if(ai.Group == "Ally") {
            team = Enemys.AddAlly(Create,targetPos+pos);  
        }        
        else {
            team = Enemys.SummonEnemys(Create,targetPos + pos,DropItem);
        }
        
        
        foreach (var i in team.Units)
        {
            if(SetScale) {
                i.transform.localScale = ai.transform.localScale;    
            }

            if(SetDamage) {
                // The new damage is the parent's UnitDamage * SetDamageScale * the inherited
                // ValueScale.
                i.Value.UnitDamage = ai.Values.UnitDamage*SetDamageScale*ValueScale;
            }
            var val =  i.GetComponent<GameUnitValue>();
            if(SetHP) {
                // HP is based on the parent's current HP, not its max: a parent at 100 HP gives
                // each child 70 max and 70 current.
                val.HpMax = val.HpNow = ai.Values.HpNow*0.7f;
            }

            // Each axis is drawn on its own, once per unit, so children scatter differently.
            Vector2 force = new Vector2(Random.Range(CreateForceMin.x,CreateForceMax.x),Random.Range(CreateForceMin.y,CreateForceMax.y));

            Projection p = i.GetComponent<Projection>();
            p.AddForce(force,force.magnitude,force.magnitude,1);
            // Children face the same way as the parent, or the opposite way when flipFace is set.
            p.DoFace(ai.pj.FaceForward*((flipFace)?-1:1));
            if(SetProxy) {
                i.AI.Proxy = ai.Unit;    
            }
        }
    }
}

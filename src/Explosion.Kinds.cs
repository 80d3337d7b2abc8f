/*
 * Explosion variants that add work after the base spawn and return its object: ExplosionPackage
 * fires a timed sequence of child explosions and attack areas from the spawned copy,
 * Explosion_CreateProp throws prop prefabs out of the blast point, and Explosion_Summons spawns
 * enemy or ally units there and flings them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionPackage : ExplosionBase
{
    public ExplsionPackageBase[] Package;

    [System.Serializable]
    public class ExplsionPackageBase
    {
        public float Delay, ForwardOffest, UpOffest;
        public ExplosionBase explosion;
        public AttackArea attackArea;
        public float DmgScale = 1;
    }

    public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        GameObject result = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);

        // The coroutine runs on the spawned copy, so it reads that copy's Package and the final
        // Kill acts on that copy.
        var e = result.GetComponent<ExplosionPackage>();
        e.StartCoroutine(e.PlayPackage(who, pos, dmg, konkback, AddForce, unitState, unitStateRate));

        return result;
    }

    IEnumerator PlayPackage(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
    {
        // Facing is read once, so every step uses the caster's facing at spawn. For example, pos
        // (3, 1), Face.x -1, ForwardOffest 2 and UpOffest 0.5 give (1, 1.5), with z 0 once passed
        // on.
        Vector2 Face = (Vector2)who.Pj.FaceForward;

        for (int i = 0; i < Package.Length; i++)
        {
            var exp = Package[i];

            yield return new WaitForSeconds(exp.Delay);

            Vector2 expPos = new Vector2(pos.x + exp.ForwardOffest * Face.x, pos.y + exp.UpOffest);

            Damage OutDmg = dmg * exp.DmgScale;

            if (exp.explosion != null)
            {
                exp.explosion.CreateAI(who, expPos, OutDmg, konkback, AddForce, unitState, unitStateRate);
            }

            if (exp.attackArea != null)
            {
                exp.attackArea.CreateAI(who, expPos, OutDmg, konkback, unitState, unitStateRate, 1, AddForce, Face, false);
            }
        }

        Kill();
    }
}

public class Explosion_CreateProp : Explosion
{
	public List<DmgableObj> CreateProps = new List<DmgableObj>();

	public Vector2
		ForceMin,
		ForceMax;

	public bool isEnemy = true;

	public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
	{
		GameObject result = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);

		foreach (DmgableObj prop in CreateProps)
		{
			GameObject propObj = PropSystem.AddObject(prop.gameObject, pos, false);

			Projection pj = propObj.GetComponent<Projection>();

			if (pj != null)
			{
				// Only props with a Projection are launched; each axis is drawn on its own between
				// ForceMin and ForceMax, and the force's length is passed as both strengths.
				Vector2 force = new Vector2(Random.Range(ForceMin.x, ForceMax.x), Random.Range(ForceMin.y, ForceMax.y));
				pj.AddForce(force, force.magnitude, force.magnitude);
			}

		}

		return result;
	}
}

public class Explosion_Summons : Explosion
{
	public List<TargetableObject> CreateEnemys;

	public bool
		isSetDmg,
		isEnemy = true;

	public Vector2
		ForceMin = new Vector2(-4, 1),
		ForceMax = new Vector2(4, 1);

	public override GameObject CreateAI(TargetableObject who, Vector3 pos, Damage dmg, float konkback, Vector3 AddForce, GameUnitState unitState, float unitStateRate)
	{
		GameObject result = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);

		// isEnemy picks the side; with the default ranges the vertical push is always 1 and the
		// horizontal one lies between -4 and 4.
		List<TargetableObject> enemys = isEnemy ? Enemys.SummonEnemys(CreateEnemys, pos).Units : Enemys.AddAlly(CreateEnemys, pos).Units;
		foreach (TargetableObject o in enemys)
		{
			if (isSetDmg)
			{
				o.Value.UnitDamage = dmg;
			}

			float fx = Random.Range(ForceMin.x, ForceMax.x);
			float fy = Random.Range(ForceMin.y, ForceMax.y);

			Vector3 rotate = new Vector3(fx, fy, 0);

			o.GetComponent<Projection>().AddForce(rotate, rotate.magnitude, rotate.magnitude);
		}

		return result;
	}
}

/*
 * Holds a group of enemy-side units as child objects. It reports whether they are all dead and
 * their average living position. It wakes the group when a point comes within range and scales
 * unit stats to the stage. Units may hold any TargetableObject. EnemyUnits filters it to exact
 * EnemyUnit instances and caches the result once per frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class EnemyTeam : MonoBehaviour
{
	private int EnemyUnits_UpdateCnt;
	public List<TargetableObject> Units = new List<TargetableObject>();

	private List<EnemyUnit> EnemyUnits_Ls = new List<EnemyUnit>();

	public List<EnemyUnit> EnemyUnits
	{
		get
		{
			if (EnemyUnits_UpdateCnt != Time.frameCount)
			{
				EnemyUnits_Ls.Clear();
				for (int i = 0; i < Units.Count; i++)
				{
					var c = Units[i];
					// Exact type comparison, so subclasses of EnemyUnit are left out of
					// EnemyUnits.
					if (c.GetType() == typeof(EnemyUnit))
						EnemyUnits_Ls.Add((EnemyUnit)c);
				}
				EnemyUnits_UpdateCnt = Time.frameCount;
			}
			return EnemyUnits_Ls;
		}
	}

	public bool isAllDead
	{
		get
		{
			// An empty team counts as all dead.
			for (int index = 0; index < Units.Count; index++)
			{
				var c = Units[index];
				if (!c.isDead)
					return false;
			}
			return true;
		}
	}

	public Vector3 position
	{
		get
		{
			return transform.position;
		}
	}

	public Vector3 Focus
	{
		get
		{
			Vector3 ret = Vector3.zero;
			int size = 0;
			for (int index = 0; index < Units.Count; index++)
			{
				var c = Units[index];
				if (c.isDead)
					continue;
				ret += c.transform.position;
				size++;
			}
			// Returns zero when no unit is alive.
			if (size <= 0)
				return Vector3.zero;
			return ret / size;
		}
	}

	public List<Transform> Transfroms
	{
		get
		{
			var transfroms = new List<Transform>();
			for (int i = 0; i < Units.Count; ++i)
				transfroms.Add(Units[i].transform);
			return transfroms;
		}
	}

	void Start()
	{

	}

	public TargetableObject AddUnit(TargetableObject unit)
	{
		// Clones the given prefab rather than adopting it, and restores the prefab's name on the
		// clone. It returns the clone, registered in Units and parented at the team's position.
		var gameobject = Instantiate(unit.gameObject);
		gameobject.name = unit.name;
		unit = gameobject.GetComponent<TargetableObject>();
		Units.Add(unit);
		gameobject.transform.position = transform.position;
		gameobject.transform.SetParent(transform);
		return unit;
	}

	public void CheckActive(Vector3 pos, float range)
	{
		// Acts only while the team is inactive. Distance is measured on the XY plane, and once
		// activated, later calls do nothing.
		if (!gameObject.activeInHierarchy)
		{
			var dis = Vector2.Distance(transform.position, pos);
			if (dis < range)
			{
				SetUnitsPosition();
				gameObject.SetActive(true);
				foreach (var c in EnemyUnits)
					c.BattleStart();
			}
		}
	}

	public void SetUnitsPosition()
	{
		var spacingRange = 5f;
		for (int i = 0; i < Units.Count; i++)
		{
			var c = Units[i];
			// Spreads units evenly over 5 world units to the right; 4 units land at offsets 0,
			// 1.25, 2.5 and 3.75.
			c.transform.position = transform.position + Vector3.right * (spacingRange / Units.Count * i);
		}
	}

	public void SetStageStrength(Data_Stage stage, StageGroup stageGroup)
	{
		for (int i = 0; i < Units.Count; i++)
		{
			var u = Units[i];
			if (u.GetType() == typeof(EnemyUnit))
			{
				var eu = (EnemyUnit)u;
				// Both HpMax and HpNow take the scaled maximum, so the unit starts at full health;
				// base 100 with scales 1.5 and 2 gives 300. Each call multiplies again.
				var hpscale = stage.EnemyHpScale * stageGroup.EnemyHpScale;
				var atkscale = stage.EnemyAtkScale * stageGroup.EnemyAtkScale;
				eu.Value.HpMax = eu.Value.HpNow = eu.Value.HpMax * hpscale;
				eu.Value.UnitDamage = eu.Value.UnitDamage * atkscale;
			}
			else
				continue;
		}
	}
}

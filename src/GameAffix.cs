/*
 * Affix definitions stored as ScriptableObject assets, each holding a tag string, per-level value
 * ranges and overridable event hooks. A level is turned into an instance carrying freshly rolled
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameAffix : ScriptableObject 
{
	public int ID;
	public string AffixString;
	public int InfoKey = 0;
	public string Info{ get { return Language.GetText(InfoKey); } }
	[System.Serializable]
	public class EquipAffixLevel
	{
		public string Tag;
		public List<MaxMin> Values = new List<MaxMin>();

		public List<float> GetValues()
		{
			List<float> ls = new List<float>();
			foreach(MaxMin m in Values)
			{
				ls.Add( m.GetValue() );
			}
			return ls;
		}
	}
	public List<EquipAffixLevel> Levels;
	/// <summary>
	/// Levels past the last are clamped to it, and each call rolls new values.
	/// </summary>
	public GameAffixInstance GetInstance(int level)
	{
		level = Mathf.Min(level, Levels.Count - 1);
		return new GameAffixInstance(this,Levels[level].GetValues(),level);
	}

	public virtual void StateHandle(GameUnitValue val,GameAffixInstance instance)
	{

	}
	public virtual void OnStageStart(GameUnitValue val,GameAffixInstance instance)
	{

	}
	public virtual void OnThisHitSomeone(HitInfo hit,GameAffixInstance instance)
	{

	}
	public virtual void OnSomeoneHitThis(HitInfo hit,GameAffixInstance instance)
	{

	}
}
[System.Serializable]
public class MaxMin
{
	public string FieldName;
	public float Min;
	public float Max;
	public int DecimalPlaces;
	

	/// <summary>
	/// Random.Range picks a float between Min and Max, rounded to DecimalPlaces. For example,
	/// 1.2345 with 2 places gives round(123.45) / 100 = 1.23; 0 places rounds to a whole number.
	/// </summary>
	public float GetValue()
	{
		float f = Random.Range(Min,Max);
		if(DecimalPlaces != 0)
		{
			float mutiful = Mathf.Pow(10,DecimalPlaces);
			return Mathf.Round( f * mutiful )/mutiful;
		}
		else
		{
			return Mathf.Round(f);
		}
	}
}

/*
 * Applies unit stats to an AI's child components once: Set runs DoSet only on the first call. The
 * subclasses either rescale child state durations from attack or move speed, or overwrite child
 * sensor ranges.
 */
using UnityEngine;
public class GameAIValueSet : MonoBehaviour
{
	protected bool isSet = false;
	public void Set(GameUnitValue val)
	{
		if (isSet == false)
		{
			isSet = true;
			DoSet(val);
		}
	}
	protected virtual void DoSet(GameUnitValue val)
	{
		
	}
}
public class GameAIValueSet_Time : GameAIValueSet
{
	public enum ValueType
	{
		AttackSpeed,
		MoveSpeed
	}
	public ValueType type;
	public float timeScale = 1;
	
	protected override void DoSet(GameUnitValue val)
	{
		float Value = 1;
		switch (type) 
		{				
		// Attack speed is inverted into a duration; e.g. AttackSpeed 2 with timeScale 1 gives a
		// total of 0.5.
		case ValueType.AttackSpeed : Value = 1 / val.AttackSpeed ; break;
		case ValueType.MoveSpeed : Value = val.TotalMoveSpeed ; break;
		}
		Value *= timeScale;
		var a = GetComponentsInChildren<GameAIState>();
		float t = 0;
		// t sums the average durations of all child states; each state then gets its share P of
		// the new total, so the new averages add up to Value.
		foreach (var i in a)
		{
			t+= (i.TimeMax + i.TimeMin) / 2;
		}
		foreach (var i in a)
		{
			float S = (i.TimeMax + i.TimeMin) / 2;
			float P = S / t ;
			// Each time is scaled by its state's current average, so the max/min ratio is kept.
			float V = i.TimeMax / S;
			float MinV = i.TimeMin / S;
			// Example: total 1, share 0.5, Min 1, Max 2 gives Max 0.667 and Min 0.333; the result is
			// centred on the share.
			i.TimeMax = Value * P * V;
			i.TimeMin = Value * P * MinV;
		}
	}
}
public class GameAIValueSet_Range : GameAIValueSet {
	public enum ValueType
	{
		Max,
		Min
	}
	public ValueType type;
	public float rangeScale = 1;
	
	protected override void DoSet(GameUnitValue val)
	{
		float Value = 1;
		switch (type) 
		{
		case ValueType.Max : Value = val.BattleRangeMax; break;
		case ValueType.Min : Value = val.BattleRangeMin; break;
		}
		var a = GetComponentsInChildren<GameAISensor>();
		foreach (var i in a)
		{
			// Every child sensor gets the same range; e.g. BattleRangeMax 5 with rangeScale 1.2
			// gives 6.
			i.SensorRange = Value * rangeScale;
		}
	}
}

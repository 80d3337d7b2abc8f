/*
 * Picks cnt affixes by weight from Table. Each pick builds a fresh WeightDice pool that leaves out
 * affixes already in the result, so an affix once chosen is not offered again in the same call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AffixTable : ScriptableObject
{
	public List<Affix> Table;

	[System.Serializable]
	public class Affix{
		public GameAffix affix;
		public float weight;
	}

	public List<GameAffix> GetAffix(int cnt)
	{
		List<GameAffix> returnList = new List<GameAffix>();

		int i;
		for (i = 0; i < cnt ; i++) {
			WeightDice<GameAffix> ld = new WeightDice<GameAffix>();

			foreach(Affix a in Table)
			{
				if(returnList.Contains(a.affix))
					continue;

				ld.Add(a.affix,a.weight);
			}

			returnList.Add(ld.Cast());
		}

		return returnList;
	}
}

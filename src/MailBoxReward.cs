/*
 * Turns reward codes of the form "Type_v1,v2,..." into MissionReward objects and caches each
 * successful result under its full code. The type letter picks the reward class and the comma list
 * supplies its numbers. Icons come from the scene instance stored in Start. Any exception during
 * parsing or lookup is logged and yields null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MailBoxReward : MonoBehaviour {

	public Sprite Icon_Mission, Icon_Money, Icon_Badge, Icon_Gem;
	static MailBoxReward Main;

	private static Dictionary<string, MissionReward> Rwd = new Dictionary<string, MissionReward>();
	private static Dictionary<string, int> qb;
	void Start(){
		Main = this;
	}

	public static MissionReward StrToReward(string inData){
		// A cached code returns the same object on later calls. Failed codes are not cached and
		// are parsed again each time.
		if (Rwd.ContainsKey(inData)){
			return Rwd[inData];
		}

		try {
			if (!inData.Contains("_")){
				return null;
			}
			// Only the text between the first and second underscore is used, so "F_12,3" gives
			// item 12 with count 3.
			string[] split = inData.Split("_"[0]);
			string Type = split[0];
			string[] SValue = split[1].Split(","[0]);
			int[] Value = new int[SValue.Length];
			
			if (SValue.Length > 0){
				for (int i = 0; i < SValue.Length; i++){
					// Pieces that fail to parse stay 0 rather than failing the code.
					int.TryParse(SValue[i], out Value[i]);
				}
			}

			MissionReward MR = null;
			MissionReward_GetEquip A = null;
			
				switch (Type){
					case ("A"):
						A = ScriptableObject.CreateInstance<MissionReward_GetEquip>();
						A.Equip = EquipSystem.GetAntetype_Weapon(Value[0]);
						break;
					case ("B"):
						A = ScriptableObject.CreateInstance<MissionReward_GetEquip>();
						A.Equip = EquipSystem.GetAntetype_Helment(Value[0]);
						break;
					case ("C"):
						A = ScriptableObject.CreateInstance<MissionReward_GetEquip>();
						A.Equip = EquipSystem.GetAntetype_Armor(Value[0]);
						break;
					case ("D"):
						A = ScriptableObject.CreateInstance<MissionReward_GetEquip>();
						A.Equip = EquipSystem.GetAntetype_Adornment(Value[0]);
						break;
					case ("E"):
						A = ScriptableObject.CreateInstance<MissionReward_GetEquip>();
						A.Equip = EquipSystem.GetAntetype_Unit(Value[0]);
						break;
					case ("F"):
						MissionReward_GetItem B = ScriptableObject.CreateInstance<MissionReward_GetItem>();
						B.Item = ItemSystem.GetAntetype(Value[0]);
						if (B.Item == null){
							return null;
						}
						B.Count = Value[1];
						Rwd[inData] = (MissionReward)B;
						MR = B;
						break;
					case ("G"):
						MissionReward_GetMission C = ScriptableObject.CreateInstance<MissionReward_GetMission>();
						C.GetMission = MissionSystem.GetMission(Value[0]);
						if (C.GetMission == null){
							return null;
						}
						// Main is set in Start; before that, this line throws and the catch
						// returns null.
						C.DisplayIcon = Main.Icon_Mission;
						Rwd[inData] = (MissionReward)C;
						MR = C;
						break;
					case ("H"):
						MissionReward_GetMoney D = ScriptableObject.CreateInstance<MissionReward_GetMoney>();
						D.Count = Value[0];
						D.IconImage = Main.Icon_Money;
						Rwd[inData] = (MissionReward)D;
						MR = D;
						break;
					case ("I"):
						MissionReward_GetBadge E = ScriptableObject.CreateInstance<MissionReward_GetBadge>();
						E.Count = Value[0];
						E.IconImage = Main.Icon_Badge;
						Rwd[inData] = (MissionReward)E;
						MR = E;
						break;
					case ("Gem"):
						MissionReward_GetGemEvent GemEvent = ScriptableObject.CreateInstance<MissionReward_GetGemEvent>();
						GemEvent.DisplayCount = Value[0];
						GemEvent.IconImage = Main.Icon_Gem;
						Rwd[inData] = (MissionReward)GemEvent;
						MR = GemEvent;
						break;
					
					case ("K"):
						MissionReward_GetGamePass F = ScriptableObject.CreateInstance<MissionReward_GetGamePass>();
						// Uses the raw text between the first and second underscore, run through
						// StringUtility.Change with "-" and "_", instead of the parsed numbers.
						F.UnlockPackage = Meltenix.Transcoding.StringUtility.Change(split[1], "-", "_");
						Debug.Log(F.UnlockPackage);
						F.IconImage = ItemSystem.GetPassItemImage(F.UnlockPackage);
						Rwd[inData] = (MissionReward)F;
						MR = F;
						break;
					case ("L"):
						// Searches reward assets for a box whose BoxKey equals the first value.
						// With no match the result is null and nothing is cached.
						foreach (MissionReward_EquipBox G in Resources.LoadAll<MissionReward_EquipBox>("GameData/Mission/MissionReward")){
							if (G.BoxKey == Value[0]){
								Rwd[inData] = G;
								MR = G;
								break;
							}
						}
						break;
					case ("M"):
						foreach (MissionReward_RandomEgg H in Resources.LoadAll<MissionReward_RandomEgg>("GameData/Mission/MissionReward")){
							if (H.ItemCount == Value[0])
							{
								Rwd[inData] = H;
								MR = H;
								break;
							}
						}
						break;
					case ("N"):
						MissionReward_InfoFixed I = ScriptableObject.CreateInstance<MissionReward_InfoFixed>();
						I.InfoFixed_FixedInfoID = Value[0];
						// A mode other than 0 or 1 leaves the type at its default. This code needs
						// three values, so "N_7,1,5" adds 5 to fixed info 7.
						switch (Value[1])
						{
						case (0):
								I.InfoFixed_FixedType = MissionReward_InfoFixed.InfoFixedType.Set;
								break;
						case (1):
								I.InfoFixed_FixedType = MissionReward_InfoFixed.InfoFixedType.Add;
								break;
						}
						I.InfoFixed_FixedValue = Value[2];
						Rwd[inData] = (MissionReward)I;
						MR = I;
						break;
				}
				// Equipment codes A to E share this tail and need four values: id, max affix
				// count, max affix level and a fixed-count flag of 1, as in "A_3,2,5,1". Fewer
				// values throw, and the catch returns null. An unknown equipment id returns null
				// before anything is cached.
				if (A != null)
				{
					if (A.Equip == null)
					{
						return null;
					}
					A.MaxAffixCnt = Value[1];
					A.MaxAffixLv = Value[2];
					A.isFixedAffixCnt = Value[3] == 1 ? true : false;
					Rwd[inData] = (MissionReward)A;
					MR = A;

				}
			// An unknown type letter falls through with MR still null.
			return MR;
		}catch (Exception e){
			Debug.Log(e);
			return null;
		}
	}
}

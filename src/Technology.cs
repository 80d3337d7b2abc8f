/*
 * Turns technology levels and equipped buildings into gameplay numbers: capacities, growth
 * multipliers and hero bonuses. Each value is recomputed on every read. Levels come from GetTecLv,
 * which gives 0 for an ID that is not loaded, so before loading every bonus falls back to its base
 * value.
 */
using UnityEngine;

public class Technology {
	//----------------------------------------------------

	//建築最大負荷量
	//	基礎:	5
	//	科技:	703加5,501加3
	public static int Build_Barrack_CapacityMax {
		get {
			int Capacity = 5;
			// For example, 501 at level 2 and 703 at level 1 give 5+6+5 = 16.
			Capacity += GetTecLv(501)*3;
			Capacity += GetTecLv(703)*5;
			return Capacity;
		}
	}

	//背包最大負荷量
	//	基礎:	20
	//	科技:	505加4,701加4
	public static int Build_Warehouse_CapacityMax {
		get {
			int Capacity = 20;
			// For example, 505 at level 3 and 701 at level 0 give 20+12 = 32.
			Capacity += GetTecLv(505)*4;
			Capacity += GetTecLv(701)*4;
			return Capacity;
		}
	}

	//實驗室
	//	提供科技等級供科技解鎖點數使用
	public static int Build_Technolygy_Level {
		get {
			return GetTecLv(502);
		}
	}

	//孵蛋室
	public static float Build_Hatchery_Level {
		get {
			return GetTecLv(503);
		}
	}

	//實驗室	生長倍率
	//	基礎:	1.0

	//使用:
	//	所有科技使用
	public static float Build_Technolygy_GrowthMultiples {
		get {
			float Multiples = 1f;
			// Building 28302 adds a flat 0.1 when equipped, so the result is either 1.0 or 1.1.
			if( BuildingSystem.isEquip(28302) ){
				Multiples += 0.1f;
			}
			return Multiples;
		}
	}

	//孵蛋室	生長倍率
	//	科技	503	修改
	//	基礎:	1.0	1+(Lv==1?0.1f : Lv==2?0.3f : Lv==3?0.5f)
	public static float Build_Hatchery_GrowthMultiples {
		get {
			float Multiples = 1f;
			int BuildLv = GetTecLv(503);
			// Levels 3 and above share the +0.5 step, and level 0 adds nothing. For example, level
			// 2 with building 28202 equipped gives 1+0.3+0.1 = 1.4.
			if( BuildLv>=3 ){
				Multiples += 0.5f;
			}else if( BuildLv==2 ){
				Multiples += 0.3f;
			}else if( BuildLv==1 ){
				Multiples += 0.1f;
			}
			if( BuildingSystem.isEquip(28202) ){
				Multiples += 0.1f;
			}
			return Multiples;
		}
	}

	//鍛造室	生長倍率
	//	科技	504	修改
	//	基礎:	1.0	1+(Lv==1?0.1f : Lv==2?0.3f : Lv==3?0.5f)
	public static float Build_Smithy_GrowthMultiples {
		get {
			float Multiples = 1f;
			int BuildLv = GetTecLv(504);
			// Uses the same ladder as the hatchery, but with technology 504 and building 28402.
			if( BuildLv>=3 ){
				Multiples += 0.5f;
			}else if( BuildLv==2 ){
				Multiples += 0.3f;
			}else if( BuildLv==1 ){
				Multiples += 0.1f;
			}
			if( BuildingSystem.isEquip(28402) ){
				Multiples += 0.1f;
			}
			return Multiples;
		}
	}

	//----------------

	public static int Hero_Leadership {
		get {
			int Leadership = 1;
			Leadership += GetTecLv(601);
			return Leadership;
		}
	}

	public static int Hero_BraveHeart {
		get {
			return GetTecLv(602);
		}
	}

	public static Damage Hero_BraveHeart_Damage {
		get {
			float Count = 0f;
			// Lookup table for levels 1 to 10. Any other level, including 0, leaves Count at 0.
			// Both Damage arguments get the same value, so level 4 yields Damage(7, 7).
			switch(Hero_BraveHeart){
			case 1:
				Count = 3f;
				break;
			case 2:
				Count = 4f;
				break;
			case 3:
				Count = 5f;
				break;
			case 4:
				Count = 7f;
				break;
			case 5:
				Count = 9f;
				break;
			case 6:
				Count = 12f;
				break;
			case 7:
				Count = 15f;
				break;
			case 8:
				Count = 18f;
				break;
			case 9:
				Count = 21f;
				break;
			case 10:
				Count = 24f;
				break;
			}
			Damage D = new Damage( Count , Count );
			return D;
		}
	}

	public static int Hero_BraveHeart_HP {
		get {
			// Five HP per level of 602, for example 50 at level 10.
			return Hero_BraveHeart * 5;
		}
	}

	public static float Hero_BraveHeart_Def {
		get {
			float Def = 0f;
			// Rises by 0.005 per level, from 0.01 at level 1 to 0.055 at level 10; any other level
			// gives 0.
			switch(Hero_BraveHeart){
			case 1:
				Def = 0.01f;
				break;
			case 2:
				Def = 0.015f;
				break;
			case 3:
				Def = 0.02f;
				break;
			case 4:
				Def = 0.025f;
				break;
			case 5:
				Def = 0.03f;
				break;
			case 6:
				Def = 0.035f;
				break;
			case 7:
				Def = 0.04f;
				break;
			case 8:
				Def = 0.045f;
				break;
			case 9:
				Def = 0.05f;
				break;
			case 10:
				Def = 0.055f;
				break;
			}
			return Def;
		}
	}

	public static float Hero_ManaIncrease {
		get {
			// 1 plus 1% per level of 603, so level 5 gives 1.05.
			return 1f + GetTecLv(603) * 0.01f;
		}
	}

	//3%到26%
	public static float Hero_SynchronizationSouls {
		get {
			float Amount = 0f;
			// Returns a multiplier. Level 4 maps to 0.09, giving 1.09, and levels outside 1 to 10
			// give 1.0.
			switch( GetTecLv(604) ){
			case 1:
				Amount = 0.03f;
				break;
			case 2:
				Amount = 0.05f;
				break;
			case 3:
				Amount = 0.07f;
				break;
			case 4:
				Amount = 0.09f;
				break;
			case 5:
				Amount = 0.11f;
				break;
			case 6:
				Amount = 0.14f;
				break;
			case 7:
				Amount = 0.17f;
				break;
			case 8:
				Amount = 0.20f;
				break;
			case 9:
				Amount = 0.23f;
				break;
			case 10:
				Amount = 0.26f;
				break;
			}
			return 1f + Amount;
		}
	}

	/// <summary>
	/// Technology 605 feeds two values: a multiplier here and a bare fraction in
	/// Hero_InspireMorale_Def. Level 3 gives 1.03 and 0.03.
	/// </summary>
	public static float Hero_InspireMorale {
		get {
			return 1f + GetTecLv(605) * 0.01f;
		}
	}

	public static float Hero_InspireMorale_Def {
		get {
			return GetTecLv(605) * 0.01f;
		}
	}

	public static float Hero_WeaponMaster {
		get {
			return 1f + GetTecLv(606) * 0.01f;
		}
	}

	/// <summary>
	/// Unlike Hero_WeaponMaster, this returns the bare fraction without adding 1.
	/// </summary>
	public static float Hero_ArmorMaster {
		get {
			return GetTecLv(607) * 0.01f;
		}
	}

	//----------------

	//回傳TEC等級值,若等於EMPTY,則回傳0值
	public static int GetTecLv( int tecID ){
		// Looks the technology up twice, and each lookup is a linear scan of the loaded list.
		if( TechnologySystem.GetTechnologyByID(tecID) == null ){
			return 0;
		}else{
			return TechnologySystem.GetTechnologyByID(tecID).Level;
		}
	}
}

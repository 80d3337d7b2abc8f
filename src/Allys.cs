/*
 * Collects the AllyTeam children of this object into a static list and serves as the static entry
 * point for all allied units. Start must run first, because it sets main, which AllyFocus reads,
 * and fills Teams. Units and Focus are rebuilt at most once per frame, keyed on Time.frameCount.
 * Repeated reads in the same frame get the cached result. Other members spread start positions,
 * set depth layers, forward battle start and end, and clear teams.
 */
using UnityEngine;
using System.Collections.Generic;

public class Allys : MonoBehaviour
{
	public static Allys main;

	/// <summary>
	/// Frame number at which Units_Ls was last rebuilt; FocusCnt plays the same role for _Focus.
	/// </summary>
	private static int Units_Cnt;
	private int FocusCnt;

	public static List<AllyTeam> Teams = new List<AllyTeam>();

	private static List<AllyUnit> Units_Ls = new List<AllyUnit>();

	public static Vector3 AllyFocus
	{
		get
		{
			return main.Focus;
		}
	}

	public static List<AllyUnit> Units
	{
		get
		{
			// Returns the same shared list instance every time, so edits made by a caller persist
			// until the next frame's rebuild.
			if (Time.frameCount != Units_Cnt)
			{
				Units_Ls.Clear();
				for (int i = 0; i < Teams.Count; i++)
				{
					AllyTeam team = Teams[i];
					for (int j = 0; j < team.Units.Count; j++)
						Units_Ls.Add(team.Units[j]);
				}
				Units_Cnt = Time.frameCount;
			}
			return Units_Ls;
		}
	}

	public static void KillAll()
	{
		// Each unit dies from a hit it deals itself, then its AI is forced into the "Die" event.
		foreach (var u in Units)
		{
			u.Die(HitInfo.Get(u, u));
			u.AI.OnForcedEvent("Die");
		}
	}

	public int Count
	{
		get
		{
			int ret = 0;
			for (int i = 0; i < Teams.Count; i++)
				ret += Teams[i].Count;
			return ret;
		}
	}


	/// <summary>
	/// Get Focus positions about all teams (that is not dead)
	/// </summary>
	Vector3 _Focus;
	public Vector3 Focus
	{
		get
		{
			// Averages the focus of each team that is not all dead; with no living team the result
			// stays zero.
			if (FocusCnt != Time.frameCount)
			{
				FocusCnt = Time.frameCount;
				_Focus = Vector3.zero;
				int size = 0;
				for (int i = 0; i < Teams.Count; i++)
				{
					var u = Teams[i];
					if (u.isAllDead)
						continue;
					_Focus += u.Focus;
					size++;
				}
				if (size != 0)
					_Focus /= size;
			}
			return _Focus;
		}
	}

	public Vector3 First
	{
		get
		{
			// Finds the living unit furthest along the advance direction: the largest x normally,
			// the smallest x when flipped. The search starts from zero, or from GameLength + 15
			// when flipped, and that start is returned if no unit passes it.
			Vector3 ret = Vector3.zero;
			if (Game.isFlip)
				ret = Vector3.right * (Game.GameLength + 15);
			for (int i = 0; i < Teams.Count; i++)
			{
				var team = Teams[i];
				for (int j = 0; j < team.Units.Count; j++)
				{
					var u = team.Units[j];
					if (u.isDead)
						continue;
					if (Game.isFlip)
					{
						if (u.transform.position.x < ret.x)
							ret = u.transform.position;
					}
					else
					{
						if (u.transform.position.x > ret.x)
							ret = u.transform.position;
					}
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// When game start, will calling this;
	/// </summary>
	public void LoadTeam()
	{
		// Fills the three formation teams from ArmySystem and the hero team from MainData.Hero.
		AllyTeam.Front.SetTeam(ArmySystem.Position_Front);
		AllyTeam.Center.SetTeam(ArmySystem.Position_Center);
		AllyTeam.Back.SetTeam(ArmySystem.Position_Back);
		AllyTeam.Hero.SetHero(MainData.Hero);
	}

	public AllyTeam this[string key]
	{
		get
		{
			// Looks up AllyTeam.Teams by key, not the static Teams list of this class.
			return AllyTeam.Teams[key];
		}
	}

	public bool isAllDead
	{
		get
		{
			for (int i = 0; i < Teams.Count; i++)
				if (!Teams[i].isAllDead)
					return false;
			return true;
		}
	}


	public List<AllyTeam>.Enumerator GetEnumerator()
	{
		return Teams.GetEnumerator();
	}

	public List<Transform> Transfroms
	{
		get
		{
			var transfroms = new List<Transform>();
			for (int i = 0; i < Teams.Count; i++)
			{
				var team = Teams[i];
				for (int j = 0; j < team.Transfroms.Count; ++j)
					transfroms.Add(team.Transfroms[j]);
			}
			return transfroms;
		}
	}
		

	public float Spacing = 3f;

	// Use this for initialization
	void Start()
	{
		// Teams is static, so it is emptied before refilling to drop entries left by an earlier
		// Allys instance.
		Teams.Clear();
		main = this;
		var teams = GetComponentsInChildren<AllyTeam>();
		foreach (var t in teams)
			Teams.Add(t);
	}

	public void BattleStart()
	{
		for (int i = 0; i < Teams.Count; i++)
			Teams[i].BattleStart();
	}

	public void BattleEnd()
	{
		for (int i = 0; i < Teams.Count; i++)
		{
			Teams[i].BattleEnd();
		}
	}

	public void Clear()
	{
		for (int i = 0; i < Teams.Count; i ++)
		{
			Teams[i].Clear();
			// After clearing, each team is moved back onto this object's position.
			Teams[i].transform.position = transform.position;
		}
	}

	public void ResetPosition(Data_Stage stage)
	{
		int order = 0;
		for (int index = 0; index < Teams.Count; index++)
		{
			// startPy is 1 normally and -1 when flipped. With Length 100 and ArmyStartPort 0.1,
			// unflipped units sit at x = 13 - order/4. Flipped units sit at x = 87 + order/4, all
			// at y = 2. The order counter runs across all teams, so every unit forms one row.
			var startPy = Game.isFlip ? -1 : 1;
			var startPx = stage.Length * stage.ArmyStartPort * startPy;
			foreach (var allyUnit in Teams[index].Units)
			{
				var position = Vector3.up * 2;
				if (Game.isFlip)
					position += Vector3.right * stage.Length;
				position += Vector3.right * startPx;
				position += Vector3.right * 3 * startPy;
				position += Vector3.left * (float)order / 4 * startPy;
				allyUnit.transform.position = position;
				order++;
			}
		}
		// Depth layers are reassigned and the camera is moved to the new focus only after every
		// unit is placed.
		ResetLayer();
		StageCamera.MoveTo(Focus);

	}

	public void ResetLayer()
	{
		var i = 0;
		// z starts at -4 and grows by 1/Teams.Count per unit across all teams; with 4 teams each
		// unit is 0.25 deeper than the one before.
		float zposition = -4f;
		for (int j = 0; j < Teams.Count; j++)
		{
			for (int k = 0; k < Teams[j].Units.Count; k++)
			{
				var p = Teams[j].Units[k].transform.position;
				p.z = zposition;
				zposition += 1.0f / Teams.Count;
				Teams[j].Units[k].transform.position = p;
				i++;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}

/*
 * Boss HP bar. SetBoss stores the boss, resets the fill to empty and pauses updates. StartUpdate
 * then lets Update ease the fill's top edge toward the HP ratio.
 */
using UnityEngine;

/// <summary>
/// BOSSH血條UI
/// </summary>
public class UI_BossHp : MonoBehaviour
{
	EnemyUnit Boss;
	static UI_BossHp Main;

	public RectTransform Fill, FillField;

	public float max = 10, now = 10;

	bool isStartHpUpdate;

	void Start()
	{
		Main = this;
		gameObject.SetActive(false);
	}

	public static void SetViewable(bool viewable)
	{
		Main.gameObject.SetActive(viewable);
	}

	public static void StartUpdate()
	{
		Main.isStartHpUpdate = true;
		Sound.Play("SkillFull");
	}

	public static void SetBoss(EnemyUnit boss)
	{
		Main.SetBossIn(boss);
	}

	public void SetBossIn(EnemyUnit boss)
	{
		Boss = boss;
		// offsetMax.y of −height pulls the fill's top down to its bottom, so the bar starts empty.
		Fill.offsetMax = Vector2.up * -FillField.rect.height;
		isStartHpUpdate = false;
	}

	void Update()
	{
		if (Boss == null) {
			return;
		}
		if (!isStartHpUpdate) {
			return;
		}

		// For example, a height of 200 and HP 30/100 give a target y of −(200−60) = −140; it is
		// approached at a rate of deltaTime × 2 per frame.
		Vector2 target = Vector2.up * -(FillField.rect.height - FillField.rect.height * (Boss.Value.HpNow / Boss.Value.HpMax));
		Fill.offsetMax = Vector2.Lerp(Fill.offsetMax, target, Time.deltaTime * 2);
	}
}

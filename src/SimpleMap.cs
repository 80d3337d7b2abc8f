/*
 * Draws level progress on a thin bar. Every fifth frame while the game runs, it places the ally
 * icon and one image per enemy at bar width × world x / GameLength. Enemy images come from a pool
 * that GetImg grows by cloning the template. CloseOtherImage hides pooled images past the current
 * unit count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小橫幅波數表現
/// </summary>
public class SimpleMap : MonoBehaviour
{
	public RectTransform bar;
	public RectTransform icon;
	public Image enemy;
	public Sprite TextureEnemy;
	public Sprite TextureEnemyBoss;

	List<Image> EnemyImgLs = new List<Image>();

	void Update()
	{
		// Positions are refreshed only on frames where frameCount is a multiple of 5.
		if (Time.frameCount % 5 != 0) {
			return;
		}


		if (Game.isGameStart) {
			// For example, AllyFocus.x 50, GameLength 200 and a bar width of 400 place the icon at
			// x 100.
			float value = Allys.AllyFocus.x / Game.GameLength;
			icon.anchoredPosition3D = new Vector3(bar.rect.width * value, 0, 0);

			for (int i = 0; i < Enemys.Units.Count; i++) {
				// This is an exact type match, so subclasses are skipped as well; the pooled image
				// at index i is then left untouched.
				if (Enemys.Units[i].GetType() != typeof(EnemyUnit)) {
					continue;
				}
				EnemyUnit unit = (EnemyUnit)Enemys.Units[i];
				value = unit.transform.position.x / Game.GameLength;
				Image img = GetImg(i);
				img.rectTransform.anchoredPosition3D = new Vector3(bar.rect.width * value, 0, 0);
				// Sprite priority: the boss sprite first, then the unit's own MiniMapIcon, then
				// the default enemy sprite.
				img.sprite = ((EnemyUnit)(Enemys.Units[i])).isBoss ? TextureEnemyBoss : unit.MiniMapIcon != null ? unit.MiniMapIcon : this.TextureEnemy;
			}

			CloseOtherImage(Enemys.Units.Count);
		}

	}

	Image GetImg(int index)
	{
		Image img = null;
		// Clones are added until the index exists; each clone is placed next to the template under
		// the same parent.
		while (index >= EnemyImgLs.Count) {
			GameObject o = Instantiate(enemy.gameObject);
			o.transform.SetParent(enemy.transform.parent);
			o.transform.localScale = Vector3.one;

			img = o.GetComponent<Image>();
			EnemyImgLs.Add(img);
		}
		img = EnemyImgLs[index];

		if (!img.gameObject.activeSelf) {
			EnemyImgLs[index].gameObject.SetActive(true);
		}

		return img;
	}
	public void CloseOtherImage(int startIndex)
	{
		if (startIndex >= EnemyImgLs.Count) {
			return;
		}

		for (int i = startIndex; i < EnemyImgLs.Count; i++) {
			if (EnemyImgLs[i].gameObject.activeSelf) {
				EnemyImgLs[i].gameObject.SetActive(false);
			}
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single egg button: it shows the egg's icon and count and reports that egg to its picker when
/// pressed.
/// </summary>
public class UI_HatcheryEggSelectButton : MonoBehaviour {
	public Image texture;
	public Text text;
	private UI_HatcheryEggSelect Parent;
	private Data_ItemEgg Egg;

	public void Set(UI_HatcheryEggSelect parent, Data_ItemEgg egg, string count) {
		this.texture.sprite = egg.DisplayIcon;
		this.text.text = count;
		this.Parent = parent;
		this.Egg = egg;
	}

	public void BtnDown() {
		this.Parent.OnBtnDown(this.Egg);
	}
}

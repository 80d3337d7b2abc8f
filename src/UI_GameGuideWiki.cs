/*
 * Builds the wiki list once, in Start. Each guide book asset under Resources/GameData/HomeGuide
 * gets a copy of the Sub template in the same parent, stacked 65 units apart.
 */
using UnityEngine;

public class UI_GameGuideWiki : UI_View {

    public UI_GameGuideWikiSub Sub;
    public UI_Slider slider;

	// Use this for initialization
	void Start () {
        int index = 0;

        foreach (var data in Resources.LoadAll<UI_GameGuideDataBook>("GameData/HomeGuide"))
        {
            GameObject obj = GameObject.Instantiate<GameObject>(Sub.gameObject);

            RectTransform rtf = obj.GetComponent<RectTransform>();

            rtf.SetParent(Sub.transform.parent);
            rtf.localScale = Vector3.one;

            // For example, the third book (index 2) sits at y -130.
            rtf.anchoredPosition = Vector3.down * 65F * index;

            obj.GetComponent<UI_GameGuideWikiSub>().Set(data);
            obj.SetActive(true);

            index++;
        }

        // The slider is refreshed after all entries exist.
        slider.LoadSubs();
	}

    void OnEnalbe()
    {
    }
}

/*
 * Visual parts of a note. SetWave puts the given sprite on every Effect_SymbolDiffusion child,
 * including inactive ones.
 */
using UnityEngine;
using UnityEngine.UI;
public class FallingSymbolSkin : MonoBehaviour
{
    public Image Icon;
    public Image Base;

    public void SetWave(Sprite wave)
    {
        Effect_SymbolDiffusion[] diffs = GetComponentsInChildren<Effect_SymbolDiffusion>(true);
        for (int i = 0; i < diffs.Length; i++)
        {
            diffs[i].img.sprite = wave;
        }
    }
}

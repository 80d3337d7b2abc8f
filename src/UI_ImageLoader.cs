/*
 * Loads a sprite from Resources by LoadPath asynchronously on each enable and hides the Image and
 * any Mask until the sprite is assigned. The sprite property offers a synchronous load with the
 * same "Error" fallback. Disabling clears the cached sprite, so every enable loads again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_ImageLoader : MonoBehaviour {

    public string LoadPath = string.Empty;
    private Sprite _sprite;
    public Sprite sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = Resources.Load<Sprite>(LoadPath);
                if (_sprite == null)
                    _sprite = Resources.Load<Sprite>("Error");
            }

            return _sprite;
        }
    }

    private Image _image;
    public Image image
    {
        get
        {
            if (_image == null)
                _image = GetComponent<Image>();
            return _image;
        }
    }

    void OnEnable()
    {
        
            StartCoroutine(GetSpriteAsync());
        
    }

    IEnumerator GetSpriteAsync() {
        // The image stays hidden during loading so no stale or empty sprite shows; a Mask is
        // turned off too and restored at the end.
        image.enabled = false;

        Mask mask = GetComponent<Mask>();

        if (mask!=null)
            mask.enabled = false;

        // Loading is skipped when the sprite property already cached a sprite since the last
        // disable.
        if (_sprite == null){
            ResourceRequest load = Resources.LoadAsync<Sprite>(LoadPath);
            while (!load.isDone)
                yield return 0;

            _sprite = load.asset as Sprite;
            // A missing path falls back to "Error"; if that is missing too, a null sprite is
            // shown.
            if (_sprite == null)
            {
                load = Resources.LoadAsync<Sprite>("Error");
                while (!load.isDone)
                    yield return 0;

                _sprite = load.asset as Sprite;
            }
        }

        image.sprite = _sprite;
        image.enabled = true;

        if (mask != null)
            mask.enabled = true;
    }

    void OnDisable()
    {
        if (_sprite != null)
        {
            // Clearing the Image as well means a later enable always starts from an empty image.
            _sprite = image.sprite = null;
        }
    }
}

/*
 * Lazily loads a sprite from Resources by LoadPath and puts it on the sibling SpriteRenderer while
 * the object is enabled. Disabling clears both, so the next enable loads it again.
 */
using UnityEngine;

public class SpriteRenderer_ImageLoader : MonoBehaviour {
    public string LoadPath = string.Empty;
    private Sprite _sprite;
    public Sprite sprite
    {
        get {
            if (_sprite == null)
            {
                _sprite = Resources.Load<Sprite>(LoadPath);
                if (_sprite == null)
                    _sprite = Resources.Load<Sprite>("Error");
            }
            
            return _sprite;
        }
    }

    private SpriteRenderer _SR;
    public SpriteRenderer SR
    {
        get {
            if (_SR == null)
                _SR = GetComponent<SpriteRenderer>();
            return _SR;
        }
    }

    void OnEnable()
    {
        // An empty LoadPath leaves the renderer's current sprite untouched.
        if(LoadPath != string.Empty)
            SR.sprite = sprite;
       
    }

    void OnDisable()
    {
        if (_sprite != null)
        {
            SR.sprite = _sprite = null;
        }
    }
}

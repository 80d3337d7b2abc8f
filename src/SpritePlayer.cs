using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class SpritePlayer : MonoBehaviour
{
    public List<Sprite> Sprites;
    public SpriteRenderer sprite;

    /// frame time interval. 
    /// every x seconds, change to next frame. 
    public float frameTime = 0.5f;

    /// time count for caculate 
    private float timeCount;

    /// current frame index. 
    private int current;

    void Start()
    {
        // Sprites must be non-empty, or this index throws.
        sprite.sprite = Sprites[current];
    }

    void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount >= frameTime)
        {
            // Subtracting keeps the leftover time, so frames stay on schedule; with frameTime 0.5
            // and 0.6 elapsed, 0.1 carries over.
            timeCount -= frameTime;
            current++;
            // Wraps to the first sprite, so the animation loops forever.
            if (current >= Sprites.Count)
                current = 0;
            sprite.sprite = Sprites[current];
        }
    }
}

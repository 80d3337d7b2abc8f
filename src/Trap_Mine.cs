/*
 * When an AllyUnit enters its trigger, the mine blinks between its original colour and ShineColor
 * for Delay seconds. It then shakes the camera, creates an explosion at its own position with
 * damage and an optional status, and removes itself with Kill. isplay is set at the start of the
 * countdown, so later contacts are ignored.
 */
using UnityEngine;
using System.Collections;

public class Trap_Mine : Trap
{
    public Color ShineColor = Color.red;
    public float Delay = 6f;
    SpriteRenderer sprite;
    public GameUnitState AttachState;
    public float AttachStateRate = 0f;
    public ExplosionBase MakeExplosion;
    private bool isplay = false;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isplay)
        {
            return;
        }
        if (other.GetComponent<AllyUnit>() != null)
            StartCoroutine(MineDelay());
    }

    IEnumerator MineDelay()
    {
        isplay = true;
        // Without a SpriteRenderer there is no blink and no explosion, and the mine is simply
        // killed a frame later.
        if (sprite != null)
        {
            Color initColor = sprite.color;
            for (float i = 0f; i < Delay; )
            {
                // Alternates by tenth of a second. At i 0.12, round(1.2) = 1 is odd, so the
                // original colour shows. At 0.2, round(2) = 2, so ShineColor shows.
                if (Mathf.Round(i / 0.1f) % 2f == 1f)
                {
                    sprite.color = initColor;
                }
                else
                {
                    sprite.color = ShineColor;
                }
                yield return 0;
                i += Time.deltaTime;
            }

            MakeExplosion.SetSpecialEfficacy(false, 1f);
            StageCamera.Shake(0.2f, 0.05f);
            MakeExplosion.CreateAI(
                GetComponent<TargetableObject>(),
                transform.position,
                Dmg, 2f, Vector3.zero, AttachState, AttachStateRate);

        }
        yield return 0;
        Kill();
    }
}

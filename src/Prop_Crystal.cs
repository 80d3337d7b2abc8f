/*
 * A floating crystal circles gently around its start position. When touched, it restores mana,
 * shows the amount, plays a sound and spawns an effect. It then goes dark for a cooldown before it
 * can be used again. Update and OnInputOver both check isCouldDown, which CouldDown keeps set for
 * the whole cooldown, so the crystal neither moves nor reacts while it recharges.
 */
using UnityEngine;
using System.Collections;

public class Prop_Crystal : TouchableObject
{
    private Vector3 StartPos;
    public float RecoveryMana = 35;
    public float CDTime = 20;
    public Sprite ActiveCrystal;
    public Sprite UnactiveCrystal;
    public GameObject Effect;
    private bool isCouldDown;
    public ParticleSystem partycle;
    private SpriteRenderer sprite;

    private void Start()
    {
        StartPos = transform.position;
        sprite = GetComponent<SpriteRenderer>();
    }
    private float r = 0.1f;
    private float radtime;
    private void Update()
    {
        if (isCouldDown)
            return;
        radtime += Time.deltaTime;
        // radtime*360*0.1 degrees gives one full circle every 10 seconds of running time, and the
        // orbit radius is r*4 = 0.4 units.
        float rad = toRadian(radtime * 360 * 0.1f);
        var vec = new Vector3(r * Mathf.Cos(rad), r * Mathf.Sin(rad), 0) * 4;

        // Moving a fraction of the way each frame, rather than setting the orbit point directly,
        // keeps the motion smooth.
        transform.position = Vector3.Lerp(transform.position, StartPos + vec, Time.deltaTime * 5);
    }
    private float toRadian(float degree)
    {
        return degree * Mathf.PI / 180;
    }
    public override void OnInputOver()
    {
        if (isCouldDown)
            return;
        StartCoroutine(CouldDown());
    }
    private IEnumerator CouldDown()
    {
        Sound.Play("SymbolPerfect", transform.position);
        // The amount is shown with a percent sign, e.g. "35%" with the default value.
        DamageDisplay.Display(RecoveryMana + "%", transform.position, Color.blue, true);
        StopTip();
        partycle.Stop();
        var effect = (GameObject)Instantiate(Effect, transform.position, Effect.transform.rotation);
        effect.SetActive(true);
        isCouldDown = true;
        ManaSystem.RecoveryMana(RecoveryMana);
        sprite.sprite = UnactiveCrystal;
        // Elapsed frame time is added up until it reaches CDTime, so the default cooldown lasts
        // about 20 seconds.
        for (float i = 0; i < CDTime; i += Time.deltaTime)
            yield return 0;
        sprite.sprite = ActiveCrystal;
        partycle.Play();
        isCouldDown = false;
        PlayTip();
    }
}

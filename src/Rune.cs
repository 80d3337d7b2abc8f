/*
 * A collectible rune rises from where it spawns to a random point in the upper screen, circles
 * there, and lasts 10 seconds. Tapping it after a 0.75 second delay costs mana and grants its
 * buffs. RuneState counts down life, blinks the sprite in the last 5 seconds, shrinks it in the
 * last second, and hands it back to RuneSystem at zero. OnEnable resets all of this state, so
 * pooled instances start fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rune : TouchableObject
{
    Vector3 StartPos;
    public List<Data_RuneBuff> AddBuffs = new List<Data_RuneBuff>();
    public GameObject ClickEffect;
    public string clickMsg = string.Empty;
    public float Cost = 0.3f;
    public float Scale = 1;

    public GameObject UnitBuffEffect;
    private float StartTime;
    private SpriteRenderer sprite;
    private bool isGetable;
    private Vector3 Target;
    private float life = 10;
    public override void OnEnable()
    {
        base.OnEnable();
        life = 10;
        // The target is 30% to 60% of the screen's world height above the spawn point and up to 2
        // units to either side. Its y is then clamped to 3 through 6.5.
        Vector3 start = Vector3.up *( ViewInfo.ScreenWorldSize.y * UnityEngine.Random.Range(0.3f, 0.6f));
        start += Vector3.left * UnityEngine.Random.Range(-2f, 2.0f);
        Target = transform.position + start;
        Target.y = Mathf.Clamp(Target.y, 3, 6.5f);
        // The rune starts at zero scale, and RuneState grows it toward Scale.
        transform.localScale = Vector3.zero;
        StartTime = MainData.time;
        sprite = GetComponent<SpriteRenderer>();
        sprite.color = Color.white;
        Invoke("OpenGetable", 0.75f);
    }

    private float r = 0.2f;
    private void Update()
    {
        // (time+StartTime)*180 degrees gives one circle every 2 seconds with radius 0.8.
        float rad = toRadian((MainData.time + StartTime) * 360 * 0.5f);
        var vec = new Vector3(r * Mathf.Cos(rad), r * Mathf.Sin(rad), 0) * 4;
        vec = Vector3.Lerp(transform.position, Target + vec, Time.deltaTime);
        // A fixed z keeps the rune at one drawing depth whatever its spawn z was.
        vec.z = -11;
        transform.position = vec;
        RuneState();
    }
    private void OpenGetable()
    {
        isGetable = true;
    }
    private void RuneState()
    {
        life = Mathf.Max(0, life - Time.deltaTime);
        if (life <= 5)
        {
            var col = sprite.color;
            // In the last 5 seconds, alpha swings from 0 to 1 and back once per second.
            col.a = (Mathf.Sin(Mathf.PI * MainData.time * 2) + 1) / 2;
            sprite.color = col;
        }
        if (life <= 1)
        {
            // Using life as the lerp factor shrinks the rune linearly, e.g. to half of Scale at
            // life 0.5.
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * Scale, life);
        }
        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one * Scale, Time.deltaTime);
        }
        if (life <= 0)
        {
            isGetable = false;
            RuneSystem.Remove(this);
        }
    }
    private float toRadian(float degree)
    {
        return degree * Mathf.PI / 180;
    }
    public override void OnInputOver()
    {
        if (!isGetable)
            return;
        // If the cost can't be paid, nothing happens and the rune stays available for another tap.
        if (ManaSystem.Cost(Cost))
        {

            InformationCollectionSystem.Collection("GetRune", 1);
            var click = GameEffect.Create(ClickEffect, transform.position);
            click.SetActive(true);
            foreach (var r in AddBuffs)
                BuffSystem.Add(r);
            OnRuneGet.Main(this);

            RuneSystem.Remove(this);
            Sound.Play("RuneGet");
            DamageDisplay.Display(clickMsg, transform.position, Color.green, true);
            isGetable = false;
        }
        else
        {

        }
    }
}

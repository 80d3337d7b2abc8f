/*
 * Explosion that deals area damage at once when spawned and removes itself after LifeTime seconds.
 * CreateAI spawns the pooled copy through the base class. It then applies damage from the calling
 * object's settings and plays PlaySound at the position when one is set.
 */
using UnityEngine;

public class Explosion : ExplosionBase
{

    private float LifeTimeCount;
    public Damage damage;
    public float KonkBackMin;
    public float KonkBackMax;
    public float KonkBackTime;

    public float LifeTime = 1;

    public string PlaySound = string.Empty;
    void Update()
    {
        LifeTimeCount += Time.deltaTime;
        if (LifeTimeCount > LifeTime)
        {
            Kill();
            // The counter is reset so a pooled copy starts its lifetime from zero when reused.
            LifeTimeCount = 0;
        }
    }
    public override GameObject CreateAI(TargetableObject who , Vector3 pos, Damage dmg, float konkback, Vector3 AddForce,GameUnitState unitState, float unitStateRate)
    {
        GameObject g = base.CreateAI(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        // Called on the object CreateAI was invoked on, so its Range, Tags and flags decide the
        // hit, not those of the spawned copy.
        CreateDamage(who, pos, dmg, konkback, AddForce, unitState, unitStateRate);
        if(PlaySound != string.Empty)
        {
            Sound.Play(PlaySound, pos);
        }
        return g; 
    }
    public void SetDamage(Damage dmg)
    {
        this.damage = dmg;
    }
}

/*
 * Coin pickups. CoinSystem.CreateCoin scales an amount by GoldFind and splits it into pooled Gold
 * (10), Silver (5) and Copper (1) coins parented under the system. Each Coin is tossed by Cast and
 * becomes collectible 0.85 s later. Every frame its x is clamped to the stage and it homes toward
 * the nearest living ally. Within 0.25 units it reports its Value to OnGetMoney and is killed. The
 * static Main is assigned in Start, so the static calls need that Start to have run.
 */
using UnityEngine;
using System.Linq;

public class Coin : OPObject
{
    private bool isGetable = false;
    private AllyUnit MagTarget = null;
    public int Value = 1;

    public void Cast()
    {
        // Upward toss with a random sideways part in [-1, 1] and power 9 to 16; collection is
        // enabled by Invoke after 0.85 s.
        Vector3 Delta = new Vector3(Random.Range(-1f, 1f), 1, 0);
        float power = Random.Range(9f, 16f);
        GetComponent<Projection>().AddForce(Delta, power, power, 0f);

        Invoke("Getable", 0.85f);
        transform.eulerAngles = Vector3.up * Random.Range(0f, 360f);
    }

    private void Getable()
    {
        isGetable = true;
    }

    private void GetCoin()
    {
        // Stops collection during the toss delay. isGetable is cleared after Kill, so a reused
        // coin needs Cast again before it can be collected.
        if (!isGetable) return;

        OnGetMoney.Main(Value);
        Sound.Play("Coin", transform.position);
        Kill();
        isGetable = false;
    }

    void Update()
    {
        Vector3 Pos = transform.position;
        float MaxLength = Game.main.Stage.Length;
        // Keeps the coin between x = 0 and the stage length.
        if (Pos.x < 0) Pos.x = 0;
        else if (Pos.x > MaxLength) Pos.x = MaxLength;
        transform.position = Pos;

        transform.Rotate(Vector3.up * 180f * Time.deltaTime);
        Magnetic();
    }

    void Magnetic()
    {
        if (Game.isGameOver) return;

        // On a frame where the target is (re)chosen the coin does not move; it starts homing on
        // the next frame.
        if (MagTarget == null || MagTarget.isDead) MagTarget = GetUnit();
        else
        {
            Vector3 TargetPoint = MagTarget.transform.position + Vector3.up * 0.5f;
            Vector3 Delta = TargetPoint - transform.position;
            Delta.z = 0;
            // Moves at 5 units per second in x/y toward a point half a unit above the ally, with z
            // left unchanged.
            Delta = Delta.normalized * 5f * Time.deltaTime;
            transform.position += Delta;

            if (Vector2.Distance(transform.position, TargetPoint) < 0.25f)
            {
                GetCoin();
            }
        }
    }

    private AllyUnit GetUnit()
    {
        AllyUnit MinDisUnit = null;
        // Starts at 99999, so allies at least that far away are ignored; returns null when none is
        // alive.
        float MinDis = 99999;

        foreach (var unit in Allys.Units)
        {
            if (!unit.isDead)
            {
                float tempDis = Vector3.Distance(unit.transform.position, transform.position);
                if (tempDis < MinDis)
                {
                    MinDisUnit = unit;
                    MinDis = tempDis;
                }
            }
        }

        return MinDisUnit;
    }
}

public class CoinSystem : MonoBehaviour
{
    static CoinSystem Main;
    public Coin Gold;
    public Coin Silver;
    public Coin Copper;

    public static void CreateCoin(Vector3 pos, int val)
    {
        // Example: val 27 with GoldFind 1 gives 27 % 10 = 7, so 2 gold; then 7 % 5 = 2, so 1
        // silver; then 2 copper. Zero or negative totals spawn no coins.
        val = Mathf.RoundToInt(val * PlayerValue.GoldFind);
        int Number10 = (val - (val % 10)) / 10;
        val = val % 10;

        int Number5 = (val - (val % 5)) / 5;
        val = val % 5;

        int Number1 = val;
        for (int i = 0; i < Number10; i++) Main.CreateCoin(Main.Gold, pos);
        for (int i = 0; i < Number5; i++) Main.CreateCoin(Main.Silver, pos);
        for (int i = 0; i < Number1; i++) Main.CreateCoin(Main.Copper, pos);
    }

    public static void Clear()
    {
        // Destroys every coin still parented here instead of returning it to the pool.
        Coin[] Col = Main.GetComponentsInChildren<Coin>();
        foreach (var coin in Col)
        {
            Destroy(coin.gameObject);
        }
    }

    static float CoinLayer = -56;
    void Start()
    {
        Main = this;
    }

    private void CreateCoin(Coin coin, Vector3 pos)
    {
        pos.z = CoinLayer;
        GameObject obj = ObjectPool.Create(coin.gameObject, pos);
        obj.SetActive(true);
        obj.GetComponent<Coin>().Cast();
        // Parented under the system after Cast, so Clear can find it.
        obj.transform.parent = transform;
    }
}

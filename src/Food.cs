/*
 * Healing pickup that is launched on spawn and becomes collectable after 0.75 seconds; when
 * touched it heals every ally team's deputy by Percentage and returns itself to the pool through
 * FoodSystem.
 */
using UnityEngine;
using System.Collections.Generic;

public class Food : TouchableObject
{
	public GameObject Effect;

	bool isGetable;

	bool launched;

	public override void OnEnable()
	{
		base.OnEnable();
		// Unity runs Start once per object, so pooled re-enables call it here; on the first enable
		// launched is still false.
		if (launched)
		{
			Start();
		}
	}

	public float Percentage = 0.2f;

	void Start()
	{
		launched = true;
		isGetable = false;
		CancelInvoke("OpenGetable");
		float force = Random.Range(4f, 6f);
		Projection r = GetComponent<Projection>();
		r.AddForce(new Vector3(Random.Range(-2f, 2f), 1, 0), force, force);

		Invoke("OpenGetable", 0.75f);
	}

	void OpenGetable()
	{
		isGetable = true;
	}

	void Update()
	{

	}

	public override void OnInputOver()
	{
		if (!isGetable)
		{
			return;
		}
		GameObject effect = GameEffect.Create(Effect, transform.position);
		effect.SetActive(true);

		InformationCollectionSystem.Collection("EatFood", 1);

		Sound.Play("FoodGet");
		float addRate = 1;
		foreach (AllyTeam team in Allys.Teams)
		{
			HitInfo hit = HitInfo.Get(null, team.Deputy);
			hit.AddTag(AttributeLabels.Food);
			hit.Percentage = Percentage;
			OnUnitCure.Main(hit);

			addRate = Mathf.Max(team.Value.TotalFoodEffect, addRate);
		}
		FoodSystem.Remove(this);
		// Shown as Percentage times the largest TotalFoodEffect, floored at 1, so 0.2 and 1.5 show
		// 30%.
		DamageDisplay.Display((Mathf.Round(Percentage * 100) * addRate) + "%", transform.position, Color.green, true);
	}
}

/*
 * Static registry that spawns random food prefabs from the pool at z -10, launches them upward and
 * tracks them so Remove and Clear can return them; Main is set in Start, so CreateFood needs that
 * to have run and Assets to be non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodSystem : MonoBehaviour
{
	static FoodSystem Main;

	public List<Food> Assets = new List<Food>();

	void Start()
	{
		Main = this;
	}

	static List<Food> Foods = new List<Food>();

	static float Layer = -10;

	public static void CreateFood(Vector3 pos)
	{
		Food asset = Main.Assets[Random.Range(0, Main.Assets.Count)];
		pos.z = Layer;
		GameObject food = ObjectPool.Create(asset.gameObject, pos);
		food.SetActive(true);
		float force = Random.Range(3f, 5f);
		food.GetComponent<Projection>().AddForce(new Vector3(Random.Range(-1f, 1f), 1, 0), force, force);
		asset = food.GetComponent<Food>();
		Foods.Add(asset);
	}

	public static void Remove(Food food)
	{
		Foods.Remove(food);
		food.GetComponent<ObjectPoolRecovery>().Kill();
	}

	public static void Clear()
	{
		foreach (Food food in Foods)
		{
			food.GetComponent<ObjectPoolRecovery>().Kill();
		}
		Foods.Clear();
	}
}

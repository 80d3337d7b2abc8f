/*
 * Tree boss whose death plays the "Dead" state.
 */
using UnityEngine;

public class EnemyBoss_Tree : EnemyBoss
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void Die()
	{
		ani.CrossFade("Dead", 0.1f);
	}
}

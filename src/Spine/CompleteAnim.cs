/*
 * Runs a one-shot skill effect from its Spine animation. The object destroys itself when any track
 * entry completes. Each "attack" event damages enemies within reach on the side the effect faces,
 * and effects with type 5 also damage enemies their trigger touches.
 */
using System;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
	public class CompleteAnim : MonoBehaviour
	{
		public int type;

		public SkeletonAnimation skeleton;

		/// <summary>
		/// True hits enemies at or right of this x; false hits only enemies strictly to the left.
		/// </summary>
		public bool isR;

		public int damage;

		private float distance;

		private void Start()
		{
			this.skeleton.state.Complete += this.CompleteAnimation;
			this.skeleton.state.Event += this.ActiveSkill;
		}

		private void CompleteAnimation(TrackEntry entry)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private void ActiveSkill(TrackEntry entry, global::Spine.Event e)
		{
			if (e.data.name == "attack")
			{
				this.HitEnemy(6f);
			}
		}

		private void HitEnemy(float distanceCanAttack)
		{
			for (int i = 0; i < GameManager.AllEnemy.Count; i++)
			{
				if (GameManager.AllEnemy[i])
				{
					// Only horizontal distance counts. Example: effect at x 3 with isR false; an
					// enemy at x -2 is 5 away and to the left, so it is hit, while one at -4 is 7
					// away and is not.
					this.distance = Mathf.Abs(base.transform.position.x - GameManager.AllEnemy[i].transform.position.x);
					if ((this.distance < distanceCanAttack && GameManager.AllEnemy[i].transform.position.x < base.transform.position.x) && !this.isR)
					{
						GameManager.AllEnemy[i].GetComponent<EnemyController>().Hit_Player(this.damage, 0, true, false);
					}
					else if (this.distance < distanceCanAttack && GameManager.AllEnemy[i].transform.position.x >= base.transform.position.x && this.isR)
					{
						GameManager.AllEnemy[i].GetComponent<EnemyController>().Hit_Player(this.damage, 0, true, false);
					}
				}
			}
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			// This contact damage is separate from the "attack" event, and only effects with type
			// 5 deal it.
			if (this.type == 5 && other.gameObject.CompareTag("Enemy"))
			{
				other.gameObject.GetComponentInParent<EnemyController>().Hit_Player(this.damage, 2, false, true);
			}
		}
	}
}

using System;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// An enemy's health and reward. At 0 hp it dies once: EnemyKilled fires, its coin drops, and
    /// it leaves the scene, and AllEnemy with it, at the end of the frame.
    /// </summary>
    public class EnemyController : MonoBehaviour
    {
        public int hp;
        public int damage;
        public int coin;
        private bool isDie;

        public event EventHandler EnemyKilled;

        /// <summary>
        /// Endless mode scales the prefab's hp and damage by the current tier and sets its coin.
        /// </summary>
        public void SetDataEndless(float hpEndless, int dmgEndless, int coinEndless)
        {
            hp = (int)(hp * hpEndless);
            damage *= dmgEndless;
            coin = coinEndless;
        }

        public void Hit_Player(int dmg, int type, bool isSkill, bool isContact)
        {
            if (isDie)
            {
                return;
            }
            hp -= dmg;
            if (hp <= 0)
            {
                Die();
            }
        }

        /// <summary>
        /// In a boss stage (80-87) the boss's death wins the battle.
        /// </summary>
        private void Die()
        {
            isDie = true;
            if (EnemyKilled != null)
            {
                EnemyKilled(this, EventArgs.Empty);
            }
            GameManager.coinDrop += coin;
            if (GameManager.stage >= 80 && GameManager.stage < 88)
            {
                FindObjectOfType<UIGamePlayController>().Win();
            }
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            GameManager.AllEnemy.Remove(gameObject);
        }
    }
}

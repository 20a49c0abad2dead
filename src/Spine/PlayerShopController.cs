/*
 * Plays a Spine character's "attack1" animation each time the object is enabled, and spawns copies
 * of the bullet1 prefab whenever that animation raises an "attack" event. The integer type picks
 * the projectile pattern and its spawn offset. Awake caches the SkeletonAnimation and Start
 * subscribes to its state's Complete and Event callbacks. After each completed animation the
 * character returns to "idle", except type 7, which re-assigns "attack1" while count is below 3.
 */
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    public class PlayerShopController : MonoBehaviour
    {
        private SkeletonAnimation skeleton1;
        public int type;
        /// <summary>
        /// Counts completed animations since the last enable; OnEnable resets it and only the type
        /// 7 branch reads it.
        /// </summary>
        private int count;
        public GameObject bullet1;

        private void Awake()
        {
            skeleton1 = GetComponent<SkeletonAnimation>();
        }

        private void Start()
        {
            skeleton1.state.Complete += AnimationComplete;
            skeleton1.state.Event += ActiveSkill;
        }

        private void OnEnable()
        {
            count = 0;
            Attack();
        }

        private void AnimationComplete(Spine.TrackEntry entry)
        {
            if (type != 7)
            {
                skeleton1.AnimationName = "idle";
            }
            else
            {
                // With count reset to 0, completions counted 0, 1 and 2 re-assign "attack1", and
                // from the fourth completion on the name becomes "idle".
                if (count < 3)
                {
                    skeleton1.AnimationName = "attack1";
                }
                else
                {
                    skeleton1.AnimationName = "idle";
                }

                count++;
            }
        }

        private void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
        {
            // Matches the event by its string form, so other events and unlisted type values spawn
            // nothing.
            if (e.ToString() == "attack")
            {
                if (type == 6)
                    ShowBulletPistol(new Vector3(1, 1.4f, 0));
                else if (type == 7)
                    ShowBulletPistol(new Vector3(1.2f, 1.2f, 0));
                else if (type == 8)
                    ShowBulletShotGun();
                else if (type == 9)
                    ShowBulletPistol(new Vector3(1.5f, 1.05f, 0));
                else if (type == 10)
                    ShowbulletLaze();
                else if (type == 11)
                    ShowBulletRM(new Vector3(1.4f, 1.18f, 0));
            }
        }

        public void Attack()
        {
            skeleton1 = GetComponent<SkeletonAnimation>();
            skeleton1.AnimationName = "attack1";
        }

        private void SetAnim(string nameAnim, bool loop)
        {
            if (skeleton1.AnimationName != nameAnim)
            {
                skeleton1.state.SetAnimation(0, nameAnim, loop);
            }
        }

        private void ShowBulletPistol(Vector3 pos)
        {
            GameObject bu = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            bu.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
            // Scale x of -1 mirrors the spawned sprite horizontally.
            bu.transform.localScale = new Vector3(-1, 1, 1);
        }
        private void ShowBulletRM(Vector3 pos)
        {
            GameObject bu = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            bu.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
        }

        /// <summary>
        /// The laser gets no force, so it stays at the fixed offset from the character.
        /// </summary>
        private void ShowbulletLaze()
        {
            Instantiate(bullet1, transform.position + new Vector3(1f, 0.95f, 0), Quaternion.identity);
        }

        private void ShowBulletShotGun()
        {
            // Five pellets fan out at y 0, ±0.05 and ±0.1, and the outer pellets get less force
            // (600, 550, 500).
            LoadBullet(new Vector2(1, -0), 600);
            LoadBullet(new Vector2(1, 0.05f), 550);
            LoadBullet(new Vector2(1, -0.05f), 550);
            LoadBullet(new Vector2(1, 0.1f), 500);
            LoadBullet(new Vector2(1, -0.1f), 500);
        }

        private void LoadBullet(Vector2 dir, float force)
        {
            // Turns the direction into a z rotation, e.g. (1, 0.1) gives about 5.7 degrees, so
            // each pellet faces along its path.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            GameObject bu = Instantiate(bullet1,
                transform.position + new Vector3(1.4f, 1.4f, 0), Quaternion.Euler(new Vector3(0, 0, angle)));
            // The direction is not normalized, so (1, 0.1) with force 500 pushes by (500, 50).
            bu.GetComponent<Rigidbody2D>().AddForce(dir * force);
            bu.transform.localScale = new Vector3(-1, 1, 1);
        }
    }
}

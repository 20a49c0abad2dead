// Stand-in for PoolManager's SpawnPool: spawns instances of prefabs and keeps despawned ones for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();
        private readonly List<Transform> despawned = new List<Transform>();

        /// <summary>Reuses a despawned instance of the prefab, else makes one; it is active at the position.</summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = despawned.Find(t => t && prefabOf[t] == prefab);
            if (instance == null)
            {
                instance = Instantiate(prefab, pos, rot).transform;
                prefabOf[instance] = prefab;
                return instance;
            }
            despawned.Remove(instance);
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }
    }
}

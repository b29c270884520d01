/*
 * Stands in for PathologicalGames' PoolManager: the scene's SpawnPool spawns instances of named
 * prefabs under its own transform (a blank particle-effect object when no prefab exists) and keeps
 * despawned instances for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName.Length > 0 ? poolName : gameObject.name] = this;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform inst = despawned.Find(t => t.name == prefabName);
            if (inst != null)
            {
                despawned.Remove(inst);
            }
            else
            {
                GameObject prefab = Resources.Load<GameObject>(prefabName);
                GameObject go;
                if (prefab != null)
                {
                    go = Instantiate(prefab);
                }
                else
                {
                    go = new GameObject(prefabName);
                    go.AddComponent<ParticleSystem>();
                }
                go.name = prefabName;
                inst = go.transform;
                inst.SetParent(transform);
            }
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            // Scaled time, as the pool's timers run.
            while (seconds > 0)
            {
                yield return null;
                seconds -= Time.deltaTime;
            }
            Despawn(instance);
        }
    }
}

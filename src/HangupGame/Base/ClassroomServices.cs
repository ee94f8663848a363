/*
 * Provides three lookups used by the classroom: materials loaded from Resources by enum name, a
 * per-type object pool, and the teacher rank row. Spawn reuses the most recently returned live
 * object of a type, reactivating it, and otherwise instantiates the asset bundle prefab named
 * after the enum. UnSpawn deactivates an object and pushes it on its type's stack. TpcGlobal loads
 * the rank list once and picks the saved rank's row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MaterialType
{
    ImageGrey,
    UIDefault,
}

public class MaterialManager
{
    public static MaterialManager Instance { get; } = new MaterialManager();

    public Material GetMaterial(MaterialType type)
    {
        // The path is the enum name, such as "materials/ImageGrey"; nothing is cached, so each
        // call loads again, and Resources.Load returns null when no material is there.
        return Resources.Load<Material>($"materials/{type}");
    }
}

public enum PoolLoadType
{
    Hangup_Papers,
}

/// <summary>
/// Reuses the objects handed back, one pool per prefab.
/// </summary>
public class PoolManager
{
    public static PoolManager Instace { get; } = new PoolManager();

    private readonly Dictionary<PoolLoadType, Stack<GameObject>> _Pools = new Dictionary<PoolLoadType, Stack<GameObject>>();

    public GameObject Spawn(PoolLoadType type)
    {
        if (_Pools.TryGetValue(type, out var pool))
        {
            // Destroyed Unity objects compare equal to null, so entries destroyed while pooled are
            // dropped here until a live one or an empty stack is reached.
            while (pool.Count > 0)
            {
                var pooled = pool.Pop();
                if (null != pooled)
                {
                    pooled.SetActive(true);
                    return pooled;
                }
            }
        }
        // The prefab name is the enum name, such as "Hangup_Papers"; when no prefab is found,
        // Spawn returns null.
        var prefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, type.ToString());
        return null == prefab ? null : UnityEngine.Object.Instantiate(prefab);
    }

    public void UnSpawn(PoolLoadType type, GameObject go)
    {
        if (null == go)
            return;
        go.SetActive(false);
        // A type's stack is created on the first object handed back, so Spawn before any UnSpawn
        // goes straight to instantiating.
        if (!_Pools.TryGetValue(type, out var pool))
            _Pools[type] = pool = new Stack<GameObject>();
        pool.Push(go);
    }
}

namespace Teacher.Professional
{
    /// <summary>
    /// The teacher ranks (a part of the game not in this code) and the item level cap of each.
    /// </summary>
    public class TeacherProfessionalCtrl
    {
        [Serializable]
        private class RankConfigs
        {
            public List<TeacherProfessionalGlobal> ranks;
        }

        [Serializable]
        public class TeacherProfessionalGlobal
        {
            public int Rank;
            public string PLimitItemLevel;
        }

        public static TeacherProfessionalCtrl Instance { get; } = new TeacherProfessionalCtrl();

        private List<TeacherProfessionalGlobal> _Ranks;

        /// <summary>
        /// The saved rank's row.
        /// </summary>
        public TeacherProfessionalGlobal TpcGlobal()
        {
            // Loaded on the first call and kept for later calls.
            if (null == _Ranks)
                _Ranks = LocalConfigsCtrl.Load<RankConfigs>("TeacherRanks").ranks;
            int rank = Singleton<LocalDataCtrl>.Instance._PlayState.TeacherRank;
            // A saved rank with no row falls back to the last row of the list.
            return _Ranks.Find(x => x.Rank == rank) ?? _Ranks[_Ranks.Count - 1];
        }
    }
}

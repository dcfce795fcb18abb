/*
 * Keeps a pool of reusable unit instances built from the serialized prefabs. Init fills the pool
 * with inactive copies of each prefab: two per enemy prefab and twelve per prefab of any other
 * type. GetUnit hands out the first inactive pooled unit of the requested type, reparented and
 * reset. When none is free, it creates a new one and adds it to the pool. A unit counts as free
 * only while its GameObject is inactive, so callers give a unit back by deactivating it.
 */
using System.Collections.Generic;
using CoreScripts.PlayerData;
using Game.Enums;
using Game.Units;
using UnityEngine;

namespace Game.Controllers
{
    public class PoolOfUnits : MonoBehaviour
    {
        [SerializeField] private Transform     parentOfUnits;
        [SerializeField] private Unit[]        prefabsOfUnits;
        [SerializeField] private List<Unit>    poolOfUnits;

        public void Init()
        {
            // Starts from an empty list, and each prefab then gets its fixed quota below.
            poolOfUnits = new List<Unit>();

            for (var i = 0; i < prefabsOfUnits.Length; i++)
            {
                var needCount = 0;

                if (prefabsOfUnits[i].GetTypeGameUnit == TypeGameUnit.Enemy)
                {
                    needCount = 2;
                }
                else
                {
                    needCount = 12;
                }

                for (var ii = 0; ii < needCount; ii++)
                {
                    poolOfUnits.Add(CreateNewUnit(prefabsOfUnits[i]));
                }
            }
        }

        /// <summary>
        /// Fallback for GetUnit when no free instance exists. It instantiates the first prefab
        /// whose type matches, activates it and registers it in the pool so it can be reused later.
        /// It throws when no prefab has that type.
        /// </summary>
        private Unit CreateNewUnit(TypeGameUnit typeGameUnit)
        {
            for (var i = 0; i < prefabsOfUnits.Length; i++)
            {
                if (typeGameUnit == prefabsOfUnits[i].GetTypeGameUnit)
                {
                    var newUnit = CreateNewUnit(prefabsOfUnits[i]);
                    newUnit.gameObject.SetActive(true);
                    poolOfUnits.Add(newUnit);
                    return newUnit;
                }
            }

            throw new UnityException($"There isn't a prefab with type {typeGameUnit}");
        }

        private Unit CreateNewUnit(Unit prefab)
        {
            // Instantiates under parentOfUnits and deactivates at once, so a fresh unit counts as
            // free in GetUnit.
            var unit = Instantiate(prefab, parentOfUnits);
            unit.gameObject.SetActive(false);
            return unit;
        }

        public Unit GetUnit(TypeGameUnit typeGameUnit, Transform parent)
        {
            Unit desireUnit = null;

            for (var i = 0; i < poolOfUnits.Count; i++)
            {
                // Active units are in use, so only inactive ones may be handed out.
                if (poolOfUnits[i].gameObject.activeSelf)
                    continue;

                if (poolOfUnits[i].GetTypeGameUnit != typeGameUnit)
                    continue;

                desireUnit = poolOfUnits[i];
                break;
            }

            if (desireUnit == null)
            {
                desireUnit = CreateNewUnit(typeGameUnit);
            }

            // Reused and newly created units alike are reparented and reset here.
            PrepareUnit(desireUnit, parent);

            return desireUnit;
        }

        private void PrepareUnit(Unit unit, Transform parent)
        {
            // SetParent keeps the world position by default, so the local position and scale are
            // reset afterwards to put the unit at the parent's origin at unit scale.
            unit.transform.SetParent(parent);
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localScale    = Vector3.one;

            unit.gameObject.SetActive(true);
        }
    }
}

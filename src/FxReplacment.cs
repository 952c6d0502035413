/*
 * Swaps effect prefabs on a game piece for same-named prefabs from a list handed in through
 * setInstance, which must run first because allPrefabs is otherwise null when searched.
 * ReplaceFxOnPiece sends the place effects of a Piece and the hit effects of a WearNTear to
 * findEffectsAndChange. That method rewrites each entry's prefab in place, logging the names it
 * cannot match.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrineRen
{
    public class FxReplacment
    {
        private List<GameObject> allPrefabs;
        public void setInstance(List<GameObject> gameObjects)
        {
            allPrefabs = gameObjects;
        }

        public void ReplaceFxOnPiece(GameObject gameObject)
        {
            if (gameObject == null)
            {
                Debug.LogWarning("BRIVOVEL CONTAINERS: GameObject not found");
                return;
            }

            // An object may carry neither, one or both components, and each is handled on its own.
            var piece = gameObject.GetComponent<Piece>();
            if (piece != null)
            {
                var placeEffectList = piece.m_placeEffect;
                if (placeEffectList != null) findEffectsAndChange(placeEffectList.m_effectPrefabs);
            }

            var wearNtear = gameObject.GetComponent<WearNTear>();
            if (wearNtear != null)
            {
                var tearEffectList = wearNtear.m_hitEffect;
                if (tearEffectList != null) findEffectsAndChange(tearEffectList.m_effectPrefabs);
            }
        }

        /// <summary>
        /// Entries with a null prefab are left alone, and an unmatched name keeps its current
        /// prefab.
        /// </summary>
        private void findEffectsAndChange(EffectList.EffectData[] effects)
        {
            if (effects == null || effects.Length == 0)
            {
                Debug.LogError("BRIVOVEL CONTAINERS: Effects in Method are empty");
                return;
            }

            foreach (var effect in effects)
                if (effect.m_prefab != null)
                {
                    var effectName = effect.m_prefab.name;
                    // With duplicate names in the list, the first match wins.
                    var newPrefab = allPrefabs.Find(x => x.name == effectName);
                    if (newPrefab == null) Debug.LogWarning("BRIVOVEL CONTAINERS: Replace Effect not found: " + effectName);
                    else effect.m_prefab = newPrefab;
                }
        }
    }
}

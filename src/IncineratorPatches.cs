/*
 * After each Incinerator finishes Awake, a Harmony postfix walks every Aoe below the
 * m_lightingAOEs object and below the incinerator's own object, inactive ones included. It
 * overwrites each Aoe's damage, force, hit-target, status-effect, terrain-spawn and chaining
 * fields. A set shared by both walks means an Aoe reached from both roots is handled once. Private
 * Aoe fields are written by reflection through FieldInfo handles that are looked up once, when the
 * class is first used.
 */
using System.Collections.Generic;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace SafeObliterator
{
    [HarmonyPatch(typeof(Incinerator))]
    internal static class IncineratorPatches
    {
        /// <summary>
        /// AccessTools.Field returns null when a field is not found, and every use below goes
        /// through ?., so a missing field is skipped instead of throwing.
        /// </summary>
        private static readonly FieldInfo StatusEffectHashField = AccessTools.Field(typeof(Aoe), "m_statusEffectHash");
        private static readonly FieldInfo StatusEffectIfBossHashField = AccessTools.Field(typeof(Aoe), "m_statusEffectIfBossHash");
        private static readonly FieldInfo StatusEffectIfPlayerHashField = AccessTools.Field(typeof(Aoe), "m_statusEffectIfPlayerHash");
        private static readonly FieldInfo ChainChanceField = AccessTools.Field(typeof(Aoe), "m_chainChance");

        [HarmonyPatch("Awake")]
        [HarmonyPostfix]
        private static void AwakePostfix(Incinerator __instance)
        {
            // Returning here leaves this incinerator's Aoe values as they are.
            if (__instance == null || ZNetView.m_forceDisableInit)
            {
                return;
            }

            // Shared by both calls, so an Aoe found under both roots is reset only once.
            var disabledAoes = new HashSet<Aoe>();
            if (__instance.m_lightingAOEs != null)
            {
                DisableAoeDamage(__instance.m_lightingAOEs, disabledAoes);
            }

            DisableAoeDamage(__instance.gameObject, disabledAoes);
        }

        private static void DisableAoeDamage(GameObject root, HashSet<Aoe> seen)
        {
            if (root == null)
            {
                return;
            }

            // Passing true includes inactive children, so effects that are switched on later are
            // already reset.
            foreach (var aoe in root.GetComponentsInChildren<Aoe>(true))
            {
                if (aoe == null || !seen.Add(aoe))
                {
                    continue;
                }

                aoe.m_damage = default(HitData.DamageTypes);
                aoe.m_damagePerLevel = default(HitData.DamageTypes);
                aoe.m_damageSelf = 0f;
                aoe.m_attackForce = 0f;
                aoe.m_attackForceForward = false;
                aoe.m_knockBackForce = 0f;
                aoe.m_launchCharacters = false;
                aoe.m_hitOwner = false;
                aoe.m_hitParent = false;
                aoe.m_hitSame = false;
                aoe.m_hitFriendly = false;
                aoe.m_hitEnemy = false;
                aoe.m_hitCharacters = false;
                aoe.m_hitProps = false;
                aoe.m_hitTerrain = false;
                aoe.m_statusEffect = string.Empty;
                aoe.m_statusEffectIfBoss = string.Empty;
                aoe.m_statusEffectIfPlayer = string.Empty;
                // The private hash fields are zeroed together with the public names above.
                StatusEffectHashField?.SetValue(aoe, 0);
                StatusEffectIfBossHashField?.SetValue(aoe, 0);
                StatusEffectIfPlayerHashField?.SetValue(aoe, 0);
                aoe.m_spawnOnHitTerrain = null;
                aoe.m_chainObj = null;
                aoe.m_chainStartChance = 0f;
                ChainChanceField?.SetValue(aoe, 0f);
            }
        }
    }
}

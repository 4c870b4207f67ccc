/*
 * Plain stand-in for the game's classes that the plug-in uses.
 */
using UnityEngine;

public class Incinerator : MonoBehaviour
{
    public GameObject m_lightingAOEs;

    private void Awake()
    {
    }
}

public class Aoe : MonoBehaviour
{
    public HitData.DamageTypes m_damage, m_damagePerLevel;
    public float m_damageSelf, m_attackForce, m_knockBackForce, m_chainStartChance;
    public bool m_attackForceForward, m_launchCharacters, m_hitOwner, m_hitParent, m_hitSame, m_hitFriendly, m_hitEnemy, m_hitCharacters, m_hitProps, m_hitTerrain;
    public string m_statusEffect, m_statusEffectIfBoss, m_statusEffectIfPlayer;
    private int m_statusEffectHash, m_statusEffectIfBossHash, m_statusEffectIfPlayerHash;
    public GameObject m_spawnOnHitTerrain, m_chainObj;
    private float m_chainChance;
}

public class ZNetView : MonoBehaviour
{
    public static bool m_forceDisableInit;
}

public class HitData
{
    public struct DamageTypes
    {
        /// <summary>
        /// Only fire and lightning; the game's struct also has blunt, slash, pierce, frost, poison,
        /// spirit.
        /// </summary>
        public float m_fire, m_lightning;
    }
}

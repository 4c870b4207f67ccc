/*
 * Harmony's patches are process-wide: xunit runs one class's tests one at a time, and each test
 * unloads its plug-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace SafeObliterator.Tests;

public class PluginTests : IDisposable
{
    /// <summary>
    /// GetDeclaredFields includes the private hash and chain fields, so arming and checking each
    /// cover every field Aoe declares, including any added later.
    /// </summary>
    private static readonly List<FieldInfo> AoeFields = AccessTools.GetDeclaredFields(typeof(Aoe));
    private readonly StringWriter _log = new StringWriter();
    private readonly SafeObliteratorPlugin _plugin = new GameObject("plugin").AddComponent<SafeObliteratorPlugin>();

    public PluginTests()
    {
        // ManualLogSource writes to the console, so redirecting it lets the load message be read
        // back from _log.
        Console.SetOut(_log);
        Send(_plugin, "Awake");
    }

    public void Dispose()
    {
        Send(_plugin, "OnDestroy");
        // Clears the static flag set by ForceDisableInitLeavesValues so that it cannot carry into
        // a later test.
        ZNetView.m_forceDisableInit = false;
    }

    [Fact]
    public void LoadPatchesIncineratorAwake()
    {
        // The plug-in's guid appears among the owners, so it is the Harmony id used for the patch.
        Assert.Contains(SafeObliteratorPlugin.PluginGuid, Harmony.GetPatchInfo(AccessTools.Method(typeof(Incinerator), "Awake")).Owners);
        Assert.Contains("SafeObliterator 1.0.0 loaded.", _log.ToString());
    }

    [Fact]
    public void AwakeResetsEveryAoeBelowBothRoots()
    {
        // Both inactive: the first reached from m_lightingAOEs alone, the second from both roots.
        var lighting = new GameObject("lighting");
        var incinerator = new GameObject("incinerator").AddComponent<Incinerator>();
        incinerator.m_lightingAOEs = lighting;
        // Making incinerator a child of lighting means its Aoe is reached both from m_lightingAOEs
        // and from its own object.
        incinerator.gameObject.transform.SetParent(lighting.transform);
        // An inactive root hides everything below it from GetComponentsInChildren unless
        // includeInactive is set.
        lighting.SetActive(false);
        var aoes = new[] { AddArmedAoe(lighting), AddArmedAoe(incinerator.gameObject) };
        Send(incinerator, "Awake");
        foreach (var aoe in aoes)
        {
            foreach (var field in AoeFields)
            {
                // Strings must become empty and every other field must match a fresh Aoe; for
                // example, m_damageSelf, armed to 5, must be 0 again.
                Assert.Equal(field.FieldType == typeof(string) ? "" : field.GetValue(new Aoe()), field.GetValue(aoe));
            }
        }
    }

    [Fact]
    public void OnDestroyLeavesLaterIncinerators()
    {
        Send(_plugin, "OnDestroy");
        // 5 is the armed value, so the Awake patch is gone once the plug-in has unloaded.
        Assert.Equal(5f, AwakeIncineratorDamage());
    }

    [Fact]
    public void ForceDisableInitLeavesValues()
    {
        ZNetView.m_forceDisableInit = true;
        Assert.Equal(5f, AwakeIncineratorDamage());
    }

    /// <summary>
    /// 0 fire damage shows that the incinerator's own Aoe is reset even though m_lightingAOEs is
    /// null.
    /// </summary>
    [Fact]
    public void NullLightingAoesStillResetsOwnAoes() => Assert.Equal(0f, AwakeIncineratorDamage());

    /// <summary>
    /// Invoke wraps any exception in TargetInvocationException, which would fail this test.
    /// </summary>
    [Fact]
    public void OnDestroyBeforeAwakeDoesNotThrow() => Send(new GameObject("unloaded").AddComponent<SafeObliteratorPlugin>(), "OnDestroy");

    // With no m_lightingAOEs.
    private static float AwakeIncineratorDamage()
    {
        var incinerator = new GameObject("incinerator").AddComponent<Incinerator>();
        var aoe = AddArmedAoe(incinerator.gameObject);
        Send(incinerator, "Awake");
        return aoe.m_damage.m_fire;
    }

    private static Aoe AddArmedAoe(GameObject owner)
    {
        var aoe = owner.AddComponent<Aoe>();
        foreach (var field in AoeFields)
        {
            var type = field.FieldType;
            // Convert.ChangeType turns 5 into 5f for floats, 5 for ints, true for bools and "5"
            // for strings, so no field keeps its default.
            field.SetValue(aoe, type == typeof(GameObject) ? owner : type == typeof(HitData.DamageTypes) ? new HitData.DamageTypes { m_fire = 5f } : Convert.ChangeType(5, type));
        }

        return aoe;
    }

    /// <summary>
    /// AccessTools.Method also finds the private Awake and OnDestroy.
    /// </summary>
    private static void Send(object target, string message) => AccessTools.Method(target.GetType(), message).Invoke(target, null);
}

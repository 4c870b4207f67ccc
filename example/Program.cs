/*
 * Does the host's part that the mod loader and the engine play in the game.
 */
using System;
using System.Reflection;
using BepInEx;
using SafeObliterator;
using UnityEngine;

var info = typeof(SafeObliteratorPlugin).GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading {info.Name} {info.Version}");
var plugin = new GameObject("plugin").AddComponent<SafeObliteratorPlugin>();
Send(plugin, "Awake");
Console.WriteLine("Loaded: " + BuildIncinerator());
Send(plugin, "OnDestroy");
Console.WriteLine("Unloaded: " + BuildIncinerator());

// The damage left after Awake on an Aoe below m_lightingAOEs and one below the incinerator.
static string BuildIncinerator()
{
    var incinerator = new GameObject("incinerator").AddComponent<Incinerator>();
    incinerator.m_lightingAOEs = new GameObject("lighting");
    var lightingAoe = incinerator.m_lightingAOEs.AddComponent<Aoe>();
    var ownAoe = incinerator.gameObject.AddComponent<Aoe>();
    lightingAoe.m_damage.m_lightning = 100f;
    ownAoe.m_damage.m_fire = 50f;
    Send(incinerator, "Awake");
    return $"lightning damage {lightingAoe.m_damage.m_lightning}, fire damage {ownAoe.m_damage.m_fire}";
}

// As the engine does, by name: the messages are private.
static void Send(object target, string message) => target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);

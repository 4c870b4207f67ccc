/*
 * Plain stand-in for the BepInEx mod loader.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace BepInEx;

/// <summary>
/// Ignores guid; BepInEx keeps it as the GUID property.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class BepInPlugin(string guid, string name, string version) : Attribute
{
    public string Name { get; } = name;
    public string Version { get; } = version;
}

public abstract class BaseUnityPlugin : MonoBehaviour
{
    protected ManualLogSource Logger => new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
}

public class ManualLogSource(string sourceName)
{
    public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
}

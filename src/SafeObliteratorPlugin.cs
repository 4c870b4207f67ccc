/*
 * Registers the add-on with BepInEx at load, applies the Harmony patches in IncineratorPatches
 * under the plugin's GUID, and removes those patches when the plugin object is destroyed.
 */
using BepInEx;
using HarmonyLib;

namespace SafeObliterator
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class SafeObliteratorPlugin : BaseUnityPlugin
    {
        public const string PluginGuid = "com.pelvifen.safeobliterator";
        public const string PluginName = "SafeObliterator";
        public const string PluginVersion = "1.0.0";
        private Harmony _harmony;

        private void Awake()
        {
            _harmony = new Harmony(PluginGuid);
            _harmony.PatchAll(typeof(IncineratorPatches));
            Logger.LogInfo($"{PluginName} {PluginVersion} loaded.");
        }

        private void OnDestroy()
        {
            // The null-conditional skips unpatching when _harmony was never assigned.
            _harmony?.UnpatchSelf();
        }
    }
}

/*
 * Resizes ship furniture on the host through two Harmony patches that use the plugin's size
 * dictionaries. When the host places an object, the placement RPC prefix records its size and
 * applies a scale built from the configured furniture width, height and thickness. When a round
 * starts, the postfix gives each spawned network object in the preset dictionary its stored scale.
 * Clients skip both patches.
 */
using HarmonyLib;
using Unity.Netcode;
using UnityEngine;

namespace RandomSizePlayer
{
    [HarmonyPatch(typeof(ShipBuildModeManager))]

    class ShipBuildModeManager_Patch
    {
        [HarmonyPatch("PlaceShipObjectServerRpc")]
        [HarmonyPrefix]
        private static void prefix(ShipBuildModeManager __instance, Vector3 newPosition, Vector3 newRotation, NetworkObjectReference objectRef, int playerWhoMoved)
        {
            if (!__instance.NetworkManager.IsServer)
            {
                return;
            }
            // Only placements made by the host's own player are resized; moves sent by other
            // clients pass through unchanged.
            if (playerWhoMoved != (int)StartOfRound.Instance.localPlayerController.playerClientId)
                return;

            NetworkObject gameObject;
            objectRef.TryGet(out gameObject);

            float width = RandomSizePlayer.Instance.furniture_width.Value;
            float height = RandomSizePlayer.Instance.furniture_height.Value;
            float thickness = RandomSizePlayer.Instance.furniture_thickness.Value;

            // This is called before localScale is overwritten, so it sees the object's scale as it
            // was before this resize.
            RandomSizePlayer.Instance.Update_size_original_dict(gameObject);
            Vector3 new_scale = RandomSizePlayer.Instance.Update_size_preset_dict(gameObject, width, height, thickness);
            gameObject.transform.localScale = new_scale;
            RandomSizePlayer.Logger.LogInfo("changed!");
        }
    }
}

namespace RandomSizePlayer
{
    [HarmonyPatch(typeof(StartOfRound))]

    class StartOfRound_Patch
    {
        [HarmonyPatch("Start")]
        [HarmonyPostfix]
        private static void postfix(StartOfRound __instance)
        {
            if (!__instance.NetworkManager.IsServer)
            {
                return;
            }
            foreach (NetworkObject gameObject in NetworkManager.Singleton.SpawnManager.SpawnedObjects.Values)
            {
                // The setting is checked inside the loop, so when preset loading is off the return
                // leaves the method at the first object and nothing is resized.
                if (RandomSizePlayer.Instance.load_preset.Value == false)
                {
                    return;
                }
                else
                {
                    if (RandomSizePlayer.Instance.in_preset_dict(gameObject))
                    {
                        RandomSizePlayer.Instance.Update_size_original_dict(gameObject);
                        Vector3 new_scale = RandomSizePlayer.Instance.get_preset_from_preset_dict(gameObject);
                        gameObject.transform.localScale = new_scale;
                    }
                }
            }
        }
    }
}

/*
 * Sets each player's size when its controller wakes, through a Harmony postfix. The visor option
 * moves the visor target point far ahead on every machine. Sizing then runs only on the host and
 * only when enabled. Each size comes either straight from the player width, height and thickness
 * settings or from a random draw per axis, shaped by a logistic curve and the sharpness setting.
 */
using HarmonyLib;
using UnityEngine;
using GameNetcodeStuff;

namespace RandomSizePlayer
{
    [HarmonyPatch(typeof(PlayerControllerB))]

    class PlayerControllerB_Awake_Patch
    {
        [HarmonyPatch("Awake")]
        [HarmonyPostfix]

        private static void postfix(PlayerControllerB __instance)
        {
            if (RandomSizePlayer.Instance.hide_your_visor.Value)
            {
                __instance.localVisorTargetPoint.position = new Vector3(0, 0, 1000);
            }
            if (RandomSizePlayer.Instance.change_player_size.Value == false)
            {
                return;
            }
            if (!__instance.NetworkManager.IsServer)
            {
                return;
            }

            float width = RandomSizePlayer.Instance.player_width.Value;
            float height = RandomSizePlayer.Instance.player_height.Value;
            float thickness = RandomSizePlayer.Instance.player_thickness.Value;
            if (RandomSizePlayer.Instance.player_random.Value == false)
            {
                __instance.transform.localScale = new Vector3(width, height, thickness);
            }
            else
            {
                float r1 = Random.Range(-1f, 1f);
                float r2 = Random.Range(-1f, 1f);
                float r3 = Random.Range(-1f, 1f);
                // A logistic curve of r in [-1, 1], times 1.6, gives a width strictly between 0 and
                // 1.6; r of 0 gives 0.8. Higher sharpness pushes results toward the ends.
                width = (1 / (1f + Mathf.Exp(-4 * r1 * RandomSizePlayer.Instance.player_sharpness.Value))) * 1.6f;
                // Height uses half the slope of the other axes, so it spreads less. Its range is
                // (0, 1.8) and an r of 0 gives 0.9. With sharpness 1, an r2 of 0.5 gives 1.8 / (1
                // + e^-1), about 1.32.
                height = (1 / (1f + Mathf.Exp(-2 * r2 * RandomSizePlayer.Instance.player_sharpness.Value))) * 1.8f;
                thickness = (1 / (1f + Mathf.Exp(-4 * r3 * RandomSizePlayer.Instance.player_sharpness.Value))) * 1.65f;
                // Locking proportions scales all three axes by the random height, so the player's
                // shape is kept.
                if (RandomSizePlayer.Instance.lock_player_portion.Value)
                    __instance.transform.localScale = new Vector3(height, height, height);
                else
                    __instance.transform.localScale = new Vector3(width, height, thickness);
            }
        }
    }
}

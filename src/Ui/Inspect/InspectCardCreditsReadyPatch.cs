/*
 * Builds the credits overlay's hidden nodes as soon as each inspect card screen is ready, through
 * a Harmony postfix on its _Ready.
 */
using HarmonyLib;

namespace BelleVan.BelleVanCode.Ui.Inspect;

[HarmonyPatch]
internal static class InspectCardCreditsReadyPatch
{
    [HarmonyPostfix]
    [HarmonyPatch(typeof(MegaCrit.Sts2.Core.Nodes.Screens.NInspectCardScreen), "_Ready")]
    private static void Postfix(MegaCrit.Sts2.Core.Nodes.Screens.NInspectCardScreen __instance)
    {
        InspectCardCreditsOverlay.Ensure(__instance);
    }
}

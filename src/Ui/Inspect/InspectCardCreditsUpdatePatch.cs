/*
 * Refreshes the credits overlay after each run of the inspect screen's private UpdateCardDisplay,
 * which TargetMethod points Harmony at. It reads the screen's private _card field by reflection
 * and passes that card's model, or null when no card is set.
 */
using System.Reflection;
using HarmonyLib;
using MegaCrit.Sts2.Core.Nodes.Cards;
using MegaCrit.Sts2.Core.Nodes.Screens;

namespace BelleVan.BelleVanCode.Ui.Inspect;

[HarmonyPatch]
internal static class InspectCardCreditsUpdatePatch
{
    private static readonly FieldInfo CardField = typeof(NInspectCardScreen)
        .GetField("_card", BindingFlags.Instance | BindingFlags.NonPublic);

    private static MethodBase TargetMethod()
    {
        return typeof(NInspectCardScreen).GetMethod("UpdateCardDisplay", BindingFlags.Instance | BindingFlags.NonPublic);
    }

    [HarmonyPostfix]
    private static void Postfix(NInspectCardScreen __instance)
    {
        var card = (NCard?)CardField.GetValue(__instance);
        InspectCardCreditsOverlay.Update(__instance, card?.Model);
    }
}

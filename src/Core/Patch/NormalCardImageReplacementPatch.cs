/*
 * Replaces a card's regular portrait texture with its custom image after each NCard reload, for
 * classes switched on in card_portrait_replacment, the spelling DefaultConfig writes.
 */
using System.Reflection;
using Godot;
using HarmonyLib;
using MegaCrit.Sts2.Core.Nodes.Cards;
using BelleVan.BelleVanCode.Config.Section;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Core.Patch;
[HarmonyPatch]
public static class NormalCardImageReplacementPatch
{
    private static MethodBase TargetMethod()
    {
        return typeof(NCard).GetMethod("Reload", BindingFlags.Instance | BindingFlags.NonPublic);
    }

    public static System.Collections.Generic.Dictionary<string, bool>? EnabledSkin=>
        MainFile.Config?.GetSection<CardSkinConfig>("card_portrait_replacment")?.CardListConfig;

    private static void Postfix(NCard __instance)
    {
        if (!__instance.IsNodeReady() || __instance.Model == null)
            return;

        var cardName = __instance.Model.GetType().Name;
        var dict = EnabledSkin;

        if (dict == null)
        {
            if (MainFile.Debug)
            {
                MainFile.Logger.Info(LangHelper.Text("cards.portrait_config_missing"));
            }
            return;
        }

        // A missing entry counts as disabled, which leaves the game's own portrait.
        if (!dict.TryGetValue(cardName, out var enabled) || !enabled)
        {
            if (MainFile.Debug)
            {
                MainFile.Logger.Info(LangHelper.Format("cards.portrait_disabled", ("card", cardName)));
            }
            return;
        }

        var cardMeta = CardUtil.getAsCardMeta(__instance);
        // CacheMode.Reuse hands back a texture already loaded for that path. Visibility is not
        // touched here, and the border patch hides Portrait on cards it handles, so on those cards
        // this texture does not show.
        cardMeta.Portrait.Texture = ResourceLoader.Load<Texture2D>(
            CardUtil.GetCardImagePath(__instance.Model), null, ResourceLoader.CacheMode.Reuse);

    }
}

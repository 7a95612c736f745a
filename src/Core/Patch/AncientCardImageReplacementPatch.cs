/*
 * Swaps a card's ancient portrait texture for its custom image after each NCard reload, for card
 * classes switched on in the ancient_card_portrait_replacement section.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Godot;
using HarmonyLib;
using MegaCrit.Sts2.Core.Nodes.Cards;
using BelleVan.BelleVanCode.Config;
using BelleVan.BelleVanCode.Config.Section;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Core.Patch;
[HarmonyPatch]
//参数替换古固
public static  class AncientCardImageReplacementPatch
{
    public static MethodBase? TargetMethod()
    {
        return typeof(NCard).GetMethod("Reload", BindingFlags.Instance | BindingFlags.NonPublic);
    }
    public static System.Collections.Generic.Dictionary<string, bool>? EnabledSkin
    {
        get
        {
            try
            {
                // Any exception while reading the section becomes null, which the postfix treats
                // as missing config. DefaultConfig writes no key of this name, so a freshly
                // created file has no such section.
                return MainFile.Config?.GetSection<CardSkinConfig>("ancient_card_portrait_replacement")?.CardListConfig;
            }
            catch (Exception _)
            {
                return null;
            }
        }
    }
 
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
                MainFile.Logger.Info(LangHelper.Text("cards.ancient_config_missing"));
            }
            return;
        }
        
        // Absent or false entries return without logging, unlike the other two patches. Only
        // AncientPortrait's texture changes; its visibility is left as other code set it.
        if (!dict.TryGetValue(cardName, out var enabled) || !enabled)
            return;

        if (MainFile.Debug)
        {
            MainFile.Logger.Info(LangHelper.Format("cards.ancient_enabled", ("card", cardName)));
        }

        var cardMeta = CardUtil.getAsCardMeta(__instance);
        cardMeta.AncientPortrait.Texture = ResourceLoader.Load<Texture2D>(
            CardUtil.GetCardImagePath(__instance.Model), null, ResourceLoader.CacheMode.Reuse);
        
    }
}

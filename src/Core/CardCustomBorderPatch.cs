/*
 * Restyles a card as an ancient-template card with a per-pool custom border after each NCard
 * reload, for card classes switched on in card_custom_border_enabled. The postfix reads the switch
 * map and offset keys from MainFile.Config and swaps the frame, text background and portrait. It
 * then creates or reuses a named TextureRect beside AncientBorder and reorders the siblings so
 * that text and icons draw over it.
 */
using System;
using System.Reflection;
using Godot;
using HarmonyLib;
using MegaCrit.Sts2.Core.Entities.Cards;
using MegaCrit.Sts2.Core.Helpers;
using MegaCrit.Sts2.Core.Models;
using MegaCrit.Sts2.Core.Nodes.Cards;
using BelleVan.BelleVanCode.Config.Section;
using BelleVan.BelleVanCode.I18n;
using BelleVan.BelleVanCode.Util;

namespace BelleVan.BelleVanCode.Core;
[HarmonyPatch]
//参数替换区域贴图
public static class CardCustomBorderPatch
{
    private static MethodBase TargetMethod()
    {
        return typeof(NCard).GetMethod("Reload", BindingFlags.Instance | BindingFlags.NonPublic);
    }
    public static readonly string customBorderName = "evilModDevCustomBorder";
    
    
    /// <summary>
    /// Re-queries the config on every access, so each reload sees the current section.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, bool>? EnabledSkin =>
        MainFile.Config.GetSection<CardSkinConfig>("card_custom_border_enabled")?.CardListConfig;
 
    private static void Postfix(NCard __instance)
    {
        // map is only checked for null here; both it and dict must be present for the postfix to
        // act.
        var map = CardUtil.TypeDictCache;
        var dict = EnabledSkin;
        if (!__instance.IsNodeReady() || __instance.Model == null)
            return;

        var cardMeta = CardUtil.getAsCardMeta(__instance);
        var cardArea = cardMeta.AncientBorder.GetParent();
        var customBorder = (cardArea.HasNode(customBorderName)) ? cardArea.GetNode<TextureRect>(customBorderName) : null;

        // Keys in the switch map are model class names, not card ids.
        var cardName = __instance.Model.GetType().Name;

        // Returning here leaves any border attached earlier exactly as it was, visible or not.
        if (dict == null || map == null)
        {
            if (MainFile.Debug)
            {
                MainFile.Logger.Info(LangHelper.Text("cards.border_config_missing"));
            }
            return;
        }

        // A class missing from the map counts as disabled, and a border shown before is hidden.
        if (!dict.TryGetValue(cardName, out var enabled) || !enabled)
        {
            if (MainFile.Debug)
            {
                MainFile.Logger.Info(LangHelper.Format("cards.border_disabled", ("card", cardName)));
            }
            
            if (customBorder != null) customBorder.Visible = false;
            return;
        }

        //开始替换

        //背景卡面
        cardMeta.Frame.Texture = ResourceLoader.Load<Texture2D>(CardUtil.GetCardImagePath(__instance.Model), null,
            ResourceLoader.CacheMode.Reuse);
        
        //古固
        cardMeta.AncientBorder.Visible = true;
        cardMeta.AncientTextBg.Visible = true;
        cardMeta.Portrait.Visible = false;
        
        // Only Power and Attack have their own ancient text background; every other type uses
        // Skill's, so a Curse loads ancient_card_text_bg_skill.tres. An enum value outside the
        // listed ones throws.
        var cardTypeOfChosenTextBg = __instance.Model.Type switch
        {
            CardType.None => CardType.Skill,
            CardType.Skill => CardType.Skill,
            CardType.Power => CardType.Power,
            CardType.Attack => CardType.Attack,
            CardType.Status => CardType.Skill,
            CardType.Curse => CardType.Skill,
            CardType.Token => CardType.Skill,
            _ => throw new ArgumentOutOfRangeException()
        };

        cardMeta.AncientTextBg.Texture =
            ResourceLoader.Load<Texture2D>(
                ImageHelper.GetImagePath(
                    $"atlases/compressed.sprites/card_template/ancient_card_text_bg_{cardTypeOfChosenTextBg.ToString().ToLowerInvariant()}.tres"));


        //边框
        
        float top = MainFile.Config.Get<float>("customBorderOffsetTop");
        float bottom = MainFile.Config.Get<float>("customBorderOffsetBottom");
        float left = MainFile.Config.Get<float>("customBorderOffsetLeft");
        float right = MainFile.Config.Get<float>("customBorderOffsetRight");
        
        
        // Anchors of 0.5 centre the rect on its parent, so the offsets are measured from the
        // centre: the defaults -156 and 153, -207 and 212 give a 309 by 419 rect.
        if (customBorder == null)
        {
            customBorder = new TextureRect {
                Name = customBorderName,
                Texture = ResourceLoader.Load<Texture2D>(GetBorderImagePath(__instance.Model)),
                ZIndex = cardMeta.AncientBorder.ZIndex,
                AnchorBottom = 0.5f,
                AnchorLeft = 0.5f,
                AnchorRight = 0.5f,
                AnchorTop = 0.5f,
                GrowHorizontal = Control.GrowDirection.Both,
                GrowVertical = Control.GrowDirection.Both,
                MouseFilter = Control.MouseFilterEnum.Ignore,
                PivotOffset = new Vector2(150, 211),
                ExpandMode = TextureRect.ExpandModeEnum.FitWidthProportional,
                StretchMode = TextureRect.StretchModeEnum.KeepAspectCentered,
                Material = null,
                Visible = false
            };
        }

        // Texture and offsets are reapplied on every reload, so config changes also reach cards
        // that already carry a border.
        customBorder.Texture = ResourceLoader.Load<Texture2D>(GetBorderImagePath(__instance.Model));
        customBorder.OffsetBottom = bottom;
        customBorder.OffsetLeft = left;
        customBorder.OffsetRight = right;
        customBorder.OffsetTop = top;

        if (MainFile.Debug)
        {
            MainFile.Logger.Info($"Apply scale (Top: {top}, Bottom: {bottom},Left{left}, Right{right})");
        }

        if (MainFile.Debug)
        {
            // The configured scale is applied only in debug mode; otherwise Scale keeps its
            // current value, which for a new rect is the default.
            var scaleInc = new Vector2(MainFile.Config.Get<float>("customBorderScaleX"),
                MainFile.Config.Get<float>("customBorderScaleY"));
            customBorder.Scale = scaleInc;
            MainFile.Logger.Info(LangHelper.Format("cards.border_scale", ("x", scaleInc.X), ("y", scaleInc.Y)));
        }

        if (!cardMeta.AncientBorder.GetParent().HasNode(customBorderName))
        {
            cardMeta.AncientBorder.GetParent().AddChild(customBorder);
        }
        customBorder.Visible = true;

        // 顺序
        cardArea.MoveChild(cardMeta.AncientBorder, -1);
        cardArea.MoveChild(cardMeta.AncientTextBg, -1);
        // Each MoveChild to -1 puts the node last among its siblings, and later siblings draw on
        // top. The custom border therefore sits above the ancient border and text background but
        // beneath the plaque, labels and icons moved after it.
        cardMeta.AncientBorder.GetParent().MoveChild(customBorder,-1);
        cardArea.MoveChild(cardMeta.TypePlaque, -1);
        cardArea.MoveChild(cardMeta.DescriptionLabel, -1);
        cardArea.MoveChild(cardMeta.TitleBanner, -1);
        cardArea.MoveChild(cardMeta.TitleLabel, -1);
        cardArea.MoveChild(cardMeta.EnergyIcon, -1);
        cardArea.MoveChild(cardMeta.StarIcon, -1);

        cardMeta.PortraitBorder.Visible = false;
        cardMeta.AncientPortrait.Visible = false;
        cardMeta.AncientBorder.Visible = false;

        // Ancient cards keep their own ancient border, and the custom one stays hidden.
        if (__instance.Model.Rarity == CardRarity.Ancient)
        {
            cardMeta.AncientBorder.Visible = true;
            customBorder.Visible = false;
        }


        //Keine Ahnung warum, aber wenn das nicht gesetzt ist, funktioniert es nicht!?
        cardMeta.Frame.Material = null;
        cardMeta.Frame.Visible = true;
    }

    public static string GetBorderImagePath(CardModel card)
    {
        var pool = card.Pool.Title.ToLower();
        var path = $"res://BelleVan/image/border/{pool}/border.png";
        if (MainFile.Debug)
        {
            MainFile.Logger.Info(LangHelper.Format("cards.border_path", ("pool", pool), ("path", path)));
        }
        return path;
    }
    public static Vector2 GetScaleToMatch(TextureRect source, TextureRect target)
    {
        Vector2 sourceTexSize = source.Texture.GetSize();
        Vector2 targetBaseSize = target.Texture.GetSize();

        // Ratio of target to source texture size, times the target's scale: a 200x400 source and a
        // 300x400 target scaled (1, 2) give (1.5, 2).
        float scaleX = (targetBaseSize.X / sourceTexSize.X) * target.Scale.X;
        float scaleY = (targetBaseSize.Y / sourceTexSize.Y) * target.Scale.Y;

        return new Vector2(scaleX, scaleY);
    }
    
}

/*
 * Bundles the Godot texture, label and nine-patch nodes that make up one rendered card, such as
 * frame, portrait, title and energy display, so they travel together as one value.
 */
using Godot;
using MegaCrit.Sts2.addons.mega_text;

namespace BelleVan.BelleVanCode.Model;
 
public record NCardComponent(
    TextureRect Frame,
    TextureRect PortraitBorder,
    TextureRect Portrait,
    TextureRect AncientBorder,
    TextureRect AncientTextBg,
    MegaRichTextLabel DescriptionLabel,
    MegaLabel EnergyLabel,
    TextureRect EnergyIcon,
    NinePatchRect TypePlaque,
    MegaLabel TypeLabel,
    TextureRect AncientPortrait,
    TextureRect TitleBanner,
    MegaLabel TitleLabel,
    MegaLabel StarLabel,
    TextureRect StarIcon
);

using System.Linq;
using Godot;
using MegaCrit.Sts2.Core.Models;
using BelleVan.BelleVanCode.Credits;
using BelleVan.BelleVanCode.I18n;

namespace BelleVan.BelleVanCode.Ui.Inspect;

internal static class InspectCardCreditsOverlay
{
    private const string CreditsContainerName = "BriteRelMoeifyCreditsContainer";
    private const string CreditsLabelName = "BriteRelMoeifyCreditsLabel";
    private const string CreditsIconName = "BriteRelMoeifyCreditsIcon";
    private const string IconPathFormat = "res://BelleVan/image/icon/{0}.png";

    public static void Ensure(MegaCrit.Sts2.Core.Nodes.Screens.NInspectCardScreen screen)
    {
        // The name check stops repeated calls from adding a second container.
        if (screen.HasNode(CreditsContainerName))
        {
            return;
        }

        var container = new Control
        {
            Name = CreditsContainerName,
            Visible = false,
            MouseFilter = Control.MouseFilterEnum.Ignore
        };

        // Bottom-right anchors with these offsets give a 500 by 92 pixel box, 40 pixels in from
        // the right and bottom edges.
        container.SetAnchorsPreset(Control.LayoutPreset.BottomRight);
        container.OffsetLeft = -540f;
        container.OffsetTop = -132f;
        container.OffsetRight = -40f;
        container.OffsetBottom = -40f;

        var icon = new TextureRect
        {
            Name = CreditsIconName,
            Visible = false,
            CustomMinimumSize = new Vector2(28f, 28f),
            ExpandMode = TextureRect.ExpandModeEnum.IgnoreSize,
            StretchMode = TextureRect.StretchModeEnum.KeepAspectCentered,
            MouseFilter = Control.MouseFilterEnum.Ignore
        };
        // These full-rect anchors and shifted offsets are only a starting layout; LayoutCredits
        // sets the icon's and label's position and size each time credits are shown.
        icon.SetAnchorsPreset(Control.LayoutPreset.FullRect);
        icon.OffsetLeft -= 10f; // shift left by 10px
        icon.OffsetRight -= 10f;

        var label = new Label
        {
            Name = CreditsLabelName,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            AutowrapMode = TextServer.AutowrapMode.Off,
            MouseFilter = Control.MouseFilterEnum.Ignore,
            ClipText = true
        };

        label.SetAnchorsPreset(Control.LayoutPreset.FullRect);
        label.OffsetLeft += 48f; // shift right by 48px
        label.OffsetRight += 48f;
        label.AddThemeFontSizeOverride("font_size", 18);
        label.AddThemeConstantOverride("outline_size", 8);
        // Font and outline colours both use alpha 0.7, so the credit text is drawn
        // semi-transparent.
        label.AddThemeColorOverride("font_color", new Color(1f, 1f, 1f, 0.7f));
        label.AddThemeColorOverride("font_outline_color", new Color(0f, 0f, 0f, 0.7f));

        container.AddChild(icon);
        container.AddChild(label);
        screen.AddChild(container);
    }

    public static void Update(MegaCrit.Sts2.Core.Nodes.Screens.NInspectCardScreen screen, CardModel? card)
    {
        // Calling Ensure first means the three GetNode lookups below find their nodes even when
        // the ready patch has not run.
        Ensure(screen);

        Control container = screen.GetNode<Control>(CreditsContainerName);
        Label label = container.GetNode<Label>(CreditsLabelName);
        TextureRect icon = container.GetNode<TextureRect>(CreditsIconName);

        // A null card hides and clears everything, so no credits from an earlier card stay on
        // screen.
        if (card == null)
        {
            container.Visible = false;
            icon.Visible = false;
            icon.Texture = null;
            label.Text = string.Empty;
            return;
        }

        var entry = ArtCreditsRegistry.GetCredits(card);
        // An entry with no authors is handled like a missing entry: the overlay is hidden instead
        // of showing an empty credit line.
        if (entry == null || entry.Authors.Count == 0)
        {
            MainFile.Logger.Info(LangHelper.Format(
                "inspect.credits_missing",
                ("cardId", card.Id.Entry),
                ("cardType", card.GetType().Name)), 1);
            container.Visible = false;
            icon.Visible = false;
            icon.Texture = null;
            label.Text = string.Empty;
            return;
        }

        MainFile.Logger.Info(LangHelper.Format(
            "inspect.credits_found",
            ("cardId", card.Id.Entry),
            ("cardType", card.GetType().Name),
            ("authors", string.Join(", ", entry.Authors)),
            ("icon", entry.Icon ?? "<none>")), 1);

        label.Text = LangHelper.Format(
            "inspect.art_credits",
            ("authors", string.Join(", ", entry.Authors)));

        string? iconPath = string.IsNullOrWhiteSpace(entry.Icon)
            ? null
            : string.Format(IconPathFormat, entry.Icon);

        MainFile.Logger.Info(LangHelper.Format(
            "inspect.icon_candidate",
            ("icon", entry.Icon ?? "<none>"),
            ("path", iconPath ?? "<none>")), 1);

        if (!string.IsNullOrWhiteSpace(iconPath))
        {
            icon.Texture = LoadIconTexture(iconPath);
            // The icon is shown only when a texture actually loaded, so a failed load leaves just
            // the text.
            icon.Visible = icon.Texture != null;
            MainFile.Logger.Info(LangHelper.Format(
                "inspect.icon_visibility",
                ("path", iconPath),
                ("visible", icon.Visible),
                ("hasTexture", icon.Texture != null)), 1);
        }
        else
        {
            MainFile.Logger.Warn(LangHelper.Format(
                "inspect.icon_missing_name",
                ("icon", entry.Icon ?? "<none>"),
                ("path", iconPath ?? "<none>")), 1);
            icon.Texture = null;
            icon.Visible = false;
        }

        container.Visible = true;

        // Layout runs after the icon's visibility is settled, because that decides whether an icon
        // slot is reserved before the text.
        LayoutCredits(container, label, icon);

        MainFile.Logger.Info(LangHelper.Format(
            "inspect.overlay_visible",
            ("cardId", card.Id.Entry),
            ("iconVisible", icon.Visible),
            ("text", label.Text)), 1);
    }

    /// <summary>
    /// Puts the label at the bottom of the container, after an icon slot when the icon is visible,
    /// and centres the icon vertically on the label. Example: a 500-wide container with a 36-wide
    /// visible icon gives a 42-pixel slot, so the text starts at x 42 and is 454 wide.
    /// </summary>
    private static void LayoutCredits(Control container, Label label, TextureRect icon)
    {
        // ResetSize shrinks the label to its minimum, so the height measured below comes from the
        // current text.
        label.ResetSize();

        float iconHeight = 24f;
        float iconWidth = GetIconWidth(icon.Texture, iconHeight);
        float iconSlotWidth = icon.Visible ? iconWidth + 6f : 0f;
        float leftPadding = 0f;
        float textLeft = leftPadding + iconSlotWidth;
        float textRightPadding = 4f;
        // The max with zero keeps the width from going negative when the container is narrower
        // than the icon slot plus padding.
        float textWidth = Mathf.Max(0f, container.Size.X - textLeft - textRightPadding);
        Vector2 labelSize = label.GetCombinedMinimumSize();
        label.Size = new Vector2(textWidth, labelSize.Y);
        // The label is bottom-aligned in the container, and clamped to y 0 when it is taller than
        // the container.
        label.Position = new Vector2(
            textLeft,
            Mathf.Max(0f, container.Size.Y - labelSize.Y));

        if (!icon.Visible)
        {
            return;
        }

        // Example: a 30-pixel-high label puts the icon 3 pixels below the label's top; a label
        // shorter than 24 pixels gives no offset.
        icon.Position = new Vector2(
            0f,
            label.Position.Y + Mathf.Max(0f, (labelSize.Y - iconHeight) * 0.5f));
        icon.Size = new Vector2(iconWidth, iconHeight);
    }

    /// <summary>
    /// Scales the texture to the given height while keeping its aspect ratio, but never narrower
    /// than it is high; a missing texture or zero height gives a square. Example: a 64 by 32 image
    /// at height 24 gives 48; a 16 by 32 image gives 24.
    /// </summary>
    private static float GetIconWidth(Texture2D? texture, float iconHeight)
    {
        if (texture == null)
        {
            return iconHeight;
        }

        Vector2 size = texture.GetSize();
        if (size.Y <= 0f)
        {
            return iconHeight;
        }

        return Mathf.Max(iconHeight, iconHeight * size.X / size.Y);
    }

    /// <summary>
    /// Tries ResourceLoader first, for files imported as game resources, then falls back to
    /// Image.LoadFromFile and wraps the pixels in an ImageTexture; returns null when both fail.
    /// </summary>
    private static Texture2D? LoadIconTexture(string iconPath)
    {
        MainFile.Logger.Info(LangHelper.Format(
            "inspect.icon_load_begin",
            ("path", iconPath)), 1);
        // These existence checks are only logged; both load attempts run whatever they report.
        MainFile.Logger.Info(LangHelper.Format(
            "inspect.icon_file_checks",
            ("fileExists", FileAccess.FileExists(iconPath)),
            ("resourceExists", ResourceLoader.Exists(iconPath))), 1);

        var resource = ResourceLoader.Load<Texture2D>(iconPath);
        if (resource != null)
        {
            MainFile.Logger.Info(LangHelper.Format(
                "inspect.icon_loaded_resource",
                ("path", iconPath)), 1);
            return resource;
        }

        MainFile.Logger.Warn(LangHelper.Format(
            "inspect.icon_resource_load_failed",
            ("path", iconPath)), 1);

        var image = Image.LoadFromFile(iconPath);
        if (image == null || image.IsEmpty())
        {
            MainFile.Logger.Warn(LangHelper.Format(
                "inspect.icon_load_failed",
                ("path", iconPath)), 1);
            return null;
        }

        MainFile.Logger.Info(LangHelper.Format(
            "inspect.icon_loaded_raw",
            ("path", iconPath),
            ("width", image.GetWidth()),
            ("height", image.GetHeight())), 1);
        return ImageTexture.CreateFromImage(image);
    }
}

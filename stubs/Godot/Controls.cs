// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): canvas items and controls as plain
// stored values; no renderer and no fonts, so a control's own minimum size is its custom one.
namespace Godot;

public enum HorizontalAlignment
{
    Left = 0
}

public enum VerticalAlignment
{
    Center = 1
}

public class TextServer : GodotObject
{
    public enum AutowrapMode
    {
        Off = 0
    }
}

public class CanvasItem : Node
{
    public bool Visible { get; set; } = true;

    public int ZIndex { get; set; }

    public Material? Material { get; set; }
}

public class Control : CanvasItem
{
    public enum GrowDirection
    {
        Both = 2
    }

    public enum MouseFilterEnum
    {
        Ignore = 2
    }

    public enum LayoutPreset
    {
        BottomRight = 3,
        FullRect = 15
    }

    public float AnchorLeft { get; set; }
    public float AnchorTop { get; set; }
    public float AnchorRight { get; set; }
    public float AnchorBottom { get; set; }
    public float OffsetLeft { get; set; }
    public float OffsetTop { get; set; }
    public float OffsetRight { get; set; }
    public float OffsetBottom { get; set; }
    public GrowDirection GrowHorizontal { get; set; }
    public GrowDirection GrowVertical { get; set; }
    public MouseFilterEnum MouseFilter { get; set; }
    public Vector2 PivotOffset { get; set; }
    public Vector2 Scale { get; set; } = new(1f, 1f);
    public Vector2 CustomMinimumSize { get; set; }

    /// <summary>
    /// As in Godot, an edge sits at its anchor's share of the parent's size plus its offset.
    /// </summary>
    public Vector2 Position
    {
        get => new(AnchorLeft * ParentSize.X + OffsetLeft, AnchorTop * ParentSize.Y + OffsetTop);
        set
        {
            var size = Size;
            OffsetLeft = value.X - AnchorLeft * ParentSize.X;
            OffsetTop = value.Y - AnchorTop * ParentSize.Y;
            Size = size;
        }
    }

    public Vector2 Size
    {
        get => new(AnchorRight * ParentSize.X + OffsetRight - Position.X,
            AnchorBottom * ParentSize.Y + OffsetBottom - Position.Y);
        set
        {
            var position = Position;
            OffsetRight = position.X + value.X - AnchorRight * ParentSize.X;
            OffsetBottom = position.Y + value.Y - AnchorBottom * ParentSize.Y;
        }
    }

    /// <summary>
    /// A parent that is not a Control, such as the root window, counts as size (0, 0) here. In
    /// Godot such a control is laid out against the viewport's visible rectangle.
    /// </summary>
    private Vector2 ParentSize => (GetParent() as Control)?.Size ?? new Vector2(0f, 0f);

    public void SetAnchorsPreset(LayoutPreset preset)
    {
        (AnchorLeft, AnchorTop, AnchorRight, AnchorBottom) = preset switch
        {
            LayoutPreset.BottomRight => (1f, 1f, 1f, 1f),
            LayoutPreset.FullRect => (0f, 0f, 1f, 1f),
            _ => (0f, 0f, 0f, 0f)
        };
    }

    /// <summary>
    /// This gives only the custom minimum size. Godot takes the larger, per axis, of that and the
    /// size the control needs for its own content, such as a label's text.
    /// </summary>
    public Vector2 GetCombinedMinimumSize() => CustomMinimumSize;

    public void ResetSize() => Size = GetCombinedMinimumSize();

    // Theme overrides only style the drawing, and nothing draws here.
    public void AddThemeFontSizeOverride(StringName name, int fontSize)
    {
    }

    public void AddThemeConstantOverride(StringName name, int constant)
    {
    }

    public void AddThemeColorOverride(StringName name, Color color)
    {
    }
}

public class TextureRect : Control
{
    public enum ExpandModeEnum
    {
        IgnoreSize = 1,
        FitWidthProportional = 3
    }

    public enum StretchModeEnum
    {
        KeepAspectCentered = 5
    }

    public Texture2D? Texture { get; set; }

    public ExpandModeEnum ExpandMode { get; set; }

    public StretchModeEnum StretchMode { get; set; }
}

public class NinePatchRect : Control;

public class Label : Control
{
    public string Text { get; set; } = "";

    public HorizontalAlignment HorizontalAlignment { get; set; }

    public VerticalAlignment VerticalAlignment { get; set; }

    public TextServer.AutowrapMode AutowrapMode { get; set; }

    public bool ClipText { get; set; }
}

public class RichTextLabel : Control;

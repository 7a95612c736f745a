// Stand-in for GodotSharp 4.4.1 (the Godot engine's C# API): objects, nodes and the scene tree,
// kept in managed memory with no native engine behind them.
namespace Godot;

public class GodotObject : IDisposable
{
    public virtual void Dispose()
    {
    }

    protected internal virtual void SaveGodotObjectData(Bridge.GodotSerializationInfo info)
    {
    }

    protected internal virtual void RestoreGodotObjectData(Bridge.GodotSerializationInfo info)
    {
    }
}

public class Node : GodotObject
{
    private readonly List<Node> _children = [];
    private Node? _parent;
    private bool _insideTree;
    private bool _ready;

    public Node()
    {
        Name = GetType().Name;
    }

    public StringName Name { get; set; }

    public Node GetParent() => _parent!;

    public Collections.Array<Node> GetChildren() => new(_children);

    /// <summary>
    /// A child added under a node in the tree enters it: its subtree gets _Ready, children first.
    /// </summary>
    public void AddChild(Node node)
    {
        node._parent = this;
        _children.Add(node);
        if (_insideTree)
            node.EnterTree();
    }

    /// <summary>
    /// A negative index counts from the end, so -1 moves the child last.
    /// </summary>
    public void MoveChild(Node childNode, int toIndex)
    {
        if (toIndex < 0)
            toIndex += _children.Count;
        _children.Remove(childNode);
        _children.Insert(toIndex, childNode);
    }

    public bool HasNode(NodePath path) => FindChild(path) != null;

    public T GetNode<T>(NodePath path) where T : class => (T)(object)FindChild(path)!;

    /// <summary>
    /// True from the moment _Ready is first called, as in Godot.
    /// </summary>
    public bool IsNodeReady() => _ready;

    /// <summary>
    /// Input reaches every node in the tree here, so the flag changes nothing.
    /// </summary>
    public void SetProcessInput(bool enable)
    {
    }

    public virtual void _Ready()
    {
    }

    public virtual void _Input(InputEvent @event)
    {
    }

    internal void EnterTree()
    {
        _insideTree = true;
        foreach (var child in _children)
            child.EnterTree();
        if (_ready)
            return;
        _ready = true;
        _Ready();
    }

    internal void PropagateInput(InputEvent @event)
    {
        _Input(@event);
        foreach (var child in _children.ToList())
            child.PropagateInput(@event);
    }

    private Node? FindChild(NodePath path) => _children.Find(child => child.Name.ToString() == path.ToString());

    public class SignalName;

    public class MethodName;

    public class PropertyName;
}

public class MainLoop : GodotObject;

public class SceneTree : MainLoop
{
    public SceneTree()
    {
        Root.EnterTree();
    }

    public Window Root { get; } = new() { Name = "root" };
}

public class Viewport : Node
{
    /// <summary>
    /// Hands the event to _Input of every node in this viewport's tree, parents before children.
    /// </summary>
    public void PushInput(InputEvent @event) => PropagateInput(@event);
}

public class Window : Viewport;

public static class Engine
{
    private static MainLoop? _mainLoop;

    /// <summary>
    /// The one scene tree of the running program, made on first use.
    /// </summary>
    public static MainLoop GetMainLoop() => _mainLoop ??= new SceneTree();
}

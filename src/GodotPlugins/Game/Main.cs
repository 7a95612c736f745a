/*
 * Native entry point the engine calls to set up the managed side of the game project. It sends the
 * core API's native imports to the given engine library handle and takes the engine's callback
 * table. It then fills in the managed callback table, registers this assembly's script types, and
 * reports success as a native boolean.
 */
using System.Runtime.InteropServices;
using System;
using System.Reflection;
using Godot.Bridge;
using Godot.NativeInterop;

namespace GodotPlugins.Game;

internal static class Main
{
    [UnmanagedCallersOnly(EntryPoint = "godotsharp_game_main_init")]
    private static godot_bool InitializeFromGameProject(
        IntPtr godotDllHandle,
        IntPtr outManagedCallbacks,
        IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
    {
        try
        {
            DllImportResolver dllImportResolver = new GodotDllImportResolver(godotDllHandle).OnResolveDllImport;
            var coreApiAssembly = typeof(global::Godot.GodotObject).Assembly;

            // The resolver is registered before any other step, so later calls into the core API
            // resolve their imports through the given handle.
            NativeLibrary.SetDllImportResolver(coreApiAssembly, dllImportResolver);

            NativeFuncs.Initialize(unmanagedCallbacks, unmanagedCallbacksSize);

            ManagedCallbacks.Create(outManagedCallbacks);

            ScriptManagerBridge.LookupScriptsInAssembly(typeof(Main).Assembly);

            return godot_bool.True;
        }
        catch (System.Exception e)
        {
            // Exceptions are printed and turned into a false result, because an
            // UnmanagedCallersOnly method must not let an exception pass into native code.
            System.Console.Error.WriteLine(e);
            return false.ToGodotBool();
        }
    }
}

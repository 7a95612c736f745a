// Stand-in for the card game's mod loading, logging and localization.
using System.Reflection;

namespace MegaCrit.Sts2.Core.Modding
{
    /// <summary>
    /// Names the static method the game's mod loader calls on the type that carries it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ModInitializerAttribute(string initializerMethod) : Attribute
    {
        public string InitializerMethod { get; } = initializerMethod;
    }

    public static class ModLoader
    {
        /// <summary>
        /// Calls, for each type of the mod's assembly that carries [ModInitializer], the static method it names.
        /// </summary>
        public static void LoadMod(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                if (type.GetCustomAttribute<ModInitializerAttribute>() is { } initializer)
                    type.GetMethod(initializer.InitializerMethod, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)!
                        .Invoke(null, null);
            }
        }
    }
}

namespace MegaCrit.Sts2.Core.Logging
{
    /// <summary>
    /// Prints one line a message, with its level and the logger's name.
    /// </summary>
    public class Logger(string name)
    {
        public void Info(string message, int skipFrames = 0) => Write("INFO", message);

        public void Warn(string message, int skipFrames = 0) => Write("WARN", message);

        public void Error(string message, int skipFrames = 0) => Write("ERROR", message);

        public void Debug(string message, int skipFrames = 0) => Write("DEBUG", message);

        private void Write(string level, string message) => Console.WriteLine($"[{level}] [{name}] {message}");
    }
}

namespace MegaCrit.Sts2.Core.Localization
{
    public class LocManager
    {
        /// <summary>
        /// Null until the game makes it.
        /// </summary>
        public static LocManager? Instance { get; set; }

        public string Language { get; set; } = "eng";
    }
}

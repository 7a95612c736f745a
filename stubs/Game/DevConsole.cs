// Stand-in for the card game's developer console: its command base class, and the console that runs
// and completes typed lines.
using System.Reflection;
using MegaCrit.Sts2.Core.DevConsole.ConsoleCommands;
using MegaCrit.Sts2.Core.Entities.Players;

namespace MegaCrit.Sts2.Core.DevConsole
{
    public sealed record CmdResult(bool Success, string Message);

    public sealed record CompletionResult(IReadOnlyList<string> Candidates);

    /// <summary>
    /// Finds the console commands of the loaded assemblies that build on this API, and runs a typed
    /// line: the command's name, then its arguments.
    /// </summary>
    public class CommandConsole
    {
        private readonly Dictionary<string, AbstractConsoleCmd> _commands = AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(CommandConsole).Assembly.GetName().Name))
            .SelectMany(assembly => assembly.GetTypes())
            .Where(type => type.IsSubclassOf(typeof(AbstractConsoleCmd)) && !type.IsAbstract)
            .Select(type => (AbstractConsoleCmd)Activator.CreateInstance(type)!)
            .ToDictionary(command => command.CmdName);

        public CmdResult Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return Find(words) is { } command
                ? command.Process(null, words[1..])
                : new CmdResult(false, $"Unknown command: {words.FirstOrDefault()}");
        }

        public CompletionResult Complete(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return Find(words)?.GetArgumentCompletions(null, words[1..]) ?? new CompletionResult([]);
        }

        private AbstractConsoleCmd? Find(string[] words) =>
            words.Length > 0 && _commands.TryGetValue(words[0], out var command) ? command : null;
    }
}

namespace MegaCrit.Sts2.Core.DevConsole.ConsoleCommands
{
    public abstract class AbstractConsoleCmd
    {
        public abstract string CmdName { get; }

        public abstract string Args { get; }

        public abstract string Description { get; }

        public abstract bool IsNetworked { get; }

        public abstract CmdResult Process(Player? issuingPlayer, string[] args);

        public virtual CompletionResult GetArgumentCompletions(Player? player, string[] args) => new([]);

        /// <summary>
        /// Keeps the candidates, less the excluded ones, that start with the typed text, in any case.
        /// </summary>
        protected CompletionResult CompleteArgument(IEnumerable<string> candidates, IEnumerable<string> excluded, string typed) =>
            new(candidates.Except(excluded).Where(candidate => candidate.StartsWith(typed, StringComparison.OrdinalIgnoreCase)).ToList());
    }
}

/*
 * Keeps a list of pending setting commands with at most one entry per equal command. Adding a
 * command replaces any earlier equal command, and the new command is dropped if it would not
 * change the device.
 */
using System.Collections.Generic;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class CommandContainerClass : CommandContainer
    {
        private readonly IList<EquatableCommand> commands = new List<EquatableCommand>();
        
        public bool IsEmpty { get { return commands.Count == 0; } }

        public int Count { get { return commands.Count; } }

        public IEnumerable<EquatableCommand> Commands { get { return commands; } }

        /// <summary>
        /// The old command is removed before the redundancy check, so setting a value back to what
        /// the device already holds cancels a pending change instead of leaving the stale one
        /// queued.
        /// </summary>
        public void add(EquatableCommand equatableCommand)
        {
            removeIfPresent(equatableCommand);
            addIfNotRedundant(equatableCommand);
        }

        private void addIfNotRedundant(EquatableCommand equatableCommand)
        {
            if (!equatableCommand.IsRedundant)
                commands.Add(equatableCommand);
        }

        private void removeIfPresent(EquatableCommand equatableCommand)
        {
            // Contains and Remove compare through IEquatable, so "equal" means the same command
            // type and property, whatever the value.
            if (has(equatableCommand))
                commands.Remove(equatableCommand);            
        }
        
        public bool has(EquatableCommand equatableCommand)
        {
            return commands.Contains(equatableCommand);
        }

        public void clear()
        {
            commands.Clear();
        }
    }
}

/*
 * Collection contract for queued equatable commands. Callers can add, look up, enumerate and clear
 * pending setting changes before running them.
 */
using System.Collections.Generic;

namespace GarriVel.TouchPad.Domain
{
    public interface CommandContainer
    {
        bool IsEmpty { get; }
        int Count { get; }

        IEnumerable<EquatableCommand> Commands { get; }
        
        void add(EquatableCommand equatableCommand);
        bool has(EquatableCommand equatableCommand);
        void clear();
    }
}

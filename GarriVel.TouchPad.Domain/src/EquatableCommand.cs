/*
 * A command that can be compared with another and can report whether running it would change
 * nothing.
 */
using System;

namespace GarriVel.TouchPad.Domain
{
    public interface EquatableCommand : IEquatable<EquatableCommand>, Command
    {
        bool IsRedundant { get; }
    }
}

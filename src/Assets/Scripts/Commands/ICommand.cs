using System;
using Promises;

namespace Assets.Scripts.Commands
{
    /// <summary>
    /// One step of a move, queued by MessageManager; the next command runs when this promise settles.
    /// </summary>
    public interface ICommand
    {
        Promise<Exception> Execute();
    }
}

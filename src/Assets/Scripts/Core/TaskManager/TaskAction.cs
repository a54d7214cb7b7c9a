using System;

namespace Assets.Scripts.Core.TaskManager
{
    /// <summary>
    /// One step of a TaskExecutor queue.
    /// </summary>
    public class TaskAction
    {
        private readonly Action _action;

        public TaskAction(Action action)
        {
            _action = action;
        }

        public void Run()
        {
            _action();
        }
    }
}

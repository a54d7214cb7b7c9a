using System.Collections.Generic;
using Assets.Scripts.Core.FrameManager;

namespace Assets.Scripts.Core.TaskManager
{
    /// <summary>
    /// A queue of tasks run in order, frame by frame through FrameCreator. Pause(frames) holds
    /// the queue for that many frames; a task may pause the ones after it.
    /// </summary>
    public class TaskExecutor
    {
        private int _pauseFrames;
        private readonly List<TaskAction> _tasks = new List<TaskAction>();

        public void Pause(int frames)
        {
            _pauseFrames = frames;
            Run();
        }

        public void AddInstantTask(TaskAction task)
        {
            _tasks.Add(task);
            Run();
        }

        private void Run()
        {
            FrameCreator.RemoveNormal(Step);
            FrameCreator.AddNormal(Step);
        }

        private void Step()
        {
            if (_pauseFrames > 0)
            {
                _pauseFrames--;
                return;
            }

            while (_tasks.Count > 0 && _pauseFrames == 0)
            {
                TaskAction task = _tasks[0];
                _tasks.RemoveAt(0);
                task.Run();
            }

            if (_tasks.Count == 0 && _pauseFrames == 0)
            {
                FrameCreator.RemoveNormal(Step);
            }
        }
    }
}

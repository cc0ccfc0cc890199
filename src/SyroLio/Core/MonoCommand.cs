using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// Starts commands: on a given GameObject, or on a GameObject of their own.
    /// </summary>
    public static class MonoCommand
    {
        public static T Execute<T>(params object[] args) where T : StateCommand
        {
            var host = new GameObject(typeof(T).Name);
            var command = host.AddComponent<T>();
            command.OwnsGameObject = true;
            command.StartCommand(args);
            return command;
        }

        public static T ExecuteOn<T>(GameObject target, params object[] args) where T : StateCommand
        {
            var command = target.AddComponent<T>();
            command.StartCommand(args);
            return command;
        }
    }
}

// Stand-in of Battlehub.Dispatcher: runs an action on the main thread at the next frame.
using System;

namespace Battlehub.Dispatcher
{
    public class Dispatcher
    {
        public static Dispatcher Current { get; } = new Dispatcher();

        /// <summary>May be called from any thread.</summary>
        public void BeginInvoke(Action action)
        {
            UnityEngine.Host.Post(action);
        }
    }
}

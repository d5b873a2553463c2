// Stand-in for GAF (GAF.Core): an animation clip converted from Flash. With no art nothing animates; it keeps
// the sequence it was sent to, and its timeline events fire only when the host dispatches them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAF.Core
{
    public class GAFMovieClip : MonoBehaviour
    {
        readonly Dictionary<string, List<Action<GAFMovieClip>>> listeners = new Dictionary<string, List<Action<GAFMovieClip>>>();
        string sequence = "";

        public string currentSequence { get { return sequence; } }

        public void play() { }
        public void stop() { }
        public void gotoAndPlay(string sequenceName) { sequence = sequenceName; }

        public void addEventListener(string eventName, Action<GAFMovieClip> listener)
        {
            if (!listeners.TryGetValue(eventName, out var list)) listeners[eventName] = list = new List<Action<GAFMovieClip>>();
            list.Add(listener);
        }

        /// <summary>Host side: the clip's timeline reaches the named event.</summary>
        public void dispatchEvent(string eventName)
        {
            if (listeners.TryGetValue(eventName, out var list))
                foreach (var l in list.ToArray()) l(this);
        }
    }
}

// Stand-in for the game engine's UI (UnityEngine.UI): the widgets keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }

    public class Scrollbar : MonoBehaviour { public float size = 1; }

    public class Image : MonoBehaviour { public Sprite sprite; }

    public class ToggleEvent
    {
        readonly List<Action<bool>> listeners = new List<Action<bool>>();
        public void AddListener(Action<bool> call) => listeners.Add(call);
        internal void Invoke(bool value) { foreach (var l in listeners.ToArray()) l(value); }
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        [NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>A change fires the listeners of onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }

        /// <summary>A tap on the toggle.</summary>
        void Click() => isOn = !isOn;
    }
}

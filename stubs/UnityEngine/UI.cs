// Stand-in for the Unity engine's UI module (UnityEngine.UI, UnityEngine.Events): a Button whose
// onClick holds listeners, and a Text. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}

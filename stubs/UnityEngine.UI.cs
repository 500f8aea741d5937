// Stand-in for Unity's UI and event types (not the engine itself): what the level buttons use, holding their state.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var listener in listeners.ToList()) listener(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text; }

    public class Image : MonoBehaviour { public Sprite sprite; }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

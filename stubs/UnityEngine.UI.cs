// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the components, events and
// drag handlers that the game's scripts use. A button's persistent listeners are what Unity's editor would wire.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public void SetNativeSize() { }
    }

    public class Text : Component
    {
        public string text = "";
        public Font font;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        List<(Object target, string method, Object argument)> persistent = new List<(Object, string, Object)>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        // For the host: the call that Unity's editor would save with the scene or prefab.
        public void AddPersistentListener(Object target, string method, Object argument) { persistent.Add((target, method, argument)); }

        public void Invoke()
        {
            foreach (var call in persistent) call.target.GetType().GetMethod(call.method).Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, new object[] { call.argument }, null);
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }

        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            UnityEvent copy = new UnityEvent();
            foreach (var call in persistent) copy.persistent.Add((map.GetValueOrDefault(call.target, call.target), call.method, map.GetValueOrDefault(call.argument, call.argument)));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    // The pointer's position in world units.
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

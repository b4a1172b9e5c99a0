// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems), not Unity itself:
// the members that the game's scripts call. Nothing is drawn; a Toggle flips when the host clicks it.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in _listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        ToggleGroup _group;

        /// <summary>A change raises onValueChanged; turning on turns the others of its group off.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                if (value && _group != null) _group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group._toggles.Remove(this);
                _group = value;
                if (value == null) return;
                value._toggles.Add(this);
                if (_isOn) value.NotifyToggleOn(this);
            }
        }

        /// <summary>A click flips it, except that the one that is on in a group stays on.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!(_isOn && _group != null)) isOn = !_isOn;
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in _toggles.ToArray())
            {
                if (t != toggle) t.isOn = false;
            }
        }
    }
}

// A stand-in for Unity's UI, not the engine: the console is its display, where a Text prints its
// object's name and its text when it is shown or its text changes while it is shown.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string _text;
        public Color color;

        public string text
        {
            get { return _text; }
            set { bool changed = value != _text; _text = value; if (changed) { Display(); } }
        }

        public override bool enabled
        {
            get { return base.enabled; }
            set { bool shows = value && !base.enabled; base.enabled = value; if (shows) { Display(); } }
        }

        private void Display()
        {
            if (isActiveAndEnabled)
            {
                Engine.Show(gameObject.name + ": " + _text + (color.Equals(new Color()) ? "" : " " + color));
            }
        }
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>For the host: a click, which does nothing while the button is disabled or hidden.</summary>
        public void Press()
        {
            if (isActiveAndEnabled) { onClick.Invoke(); }
        }

        public class ButtonClickedEvent
        {
            private Action _calls;
            public void AddListener(Action call) { _calls += call; }
            public void Invoke() { _calls?.Invoke(); }
        }
    }
}

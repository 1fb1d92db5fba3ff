// Stand-in for the Unity engine's UI: the controls keep their state and fire their events; nothing
// is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }

    public class UnityEvent<T0>
    {
        Action<T0> listeners;
        public void AddListener(Action<T0> call) { listeners += call; }
        public void Invoke(T0 arg) { listeners?.Invoke(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    // The value-changed events fire on every change, from code too.
    public class Slider : Selectable
    {
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                // This stub always clamps to 0 to 1 and has no minValue or maxValue. Unity's
                // Slider clamps to those two limits, which default to 0 and 1.
                value = Math.Clamp(value, 0f, 1f);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : Selectable
    {
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public List<OptionData> options = new List<OptionData>();
        int current;

        // Clamped to the options; ignored while there are none.
        public int value
        {
            get { return current; }
            set
            {
                if (options.Count == 0) return;
                value = Math.Clamp(value, 0, options.Count - 1);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData { text = t })); }

        // The shown caption is options[value], read when the screen is printed.
        public void RefreshShownValue() { }
    }
}

// Stand-in for the Unity engine: the UI components and events that the scripts use. Nothing is
// drawn; each keeps what is set on it.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float _value;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get => _value;
            // Setting value here only clamps it; Unity's Slider also invokes its onValueChanged
            // event, which this stub does not have.
            set => _value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

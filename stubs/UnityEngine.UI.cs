// Stand-in for Unity's UI package (UnityEngine.UI and UnityEngine.Events) and for TextMesh Pro (TMPro):
// the components keep what the game sets on them and nothing is drawn; Engine.Click delivers a click.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        readonly List<UnityEventCallState> states = new List<UnityEventCallState>();

        // A listener as the scene file saves it with the event: on at runtime until its state is set.
        public void AddPersistentListener(Action call)
        {
            calls.Add(call);
            states.Add(UnityEventCallState.RuntimeOnly);
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state) => states[index] = state;

        public void Invoke()
        {
            for (int i = 0; i < calls.Count; i++)
            {
                if (states[i] != UnityEventCallState.Off)
                {
                    calls[i]();
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour { }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;

        public void SetText(string sourceText) => text = sourceText;
    }
}

// Stand-in for the Unity engine's UI: only the members that the game's scripts and the console example call.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color;

        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// The host clicks the button with Invoke.
        /// </summary>
        public class ButtonClickedEvent
        {
            readonly List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (System.Action call in listeners.ToArray())
                    call();
            }
        }
    }
}

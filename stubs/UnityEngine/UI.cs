// A plain stand-in for Unity's UI: a text and a button; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        // What a click calls, given the button clicked; a copy made by Instantiate keeps it.
        public Action<Button> onClick;
    }
}

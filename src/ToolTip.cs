/*
 * Holds a text string, empty until set, on a scene object.
 */
using UnityEngine;

public class ToolTip : MonoBehaviour
{
    public string text = "";
}

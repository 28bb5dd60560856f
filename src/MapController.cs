using UnityEngine;

/// <summary>
/// The controller of a module's map.
/// </summary>
public class MapController : MonoBehaviour
{
}

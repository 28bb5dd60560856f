/*
 * A component whose only state is the missile Class it holds.
 */
using UnityEngine;

public class SAMBehaviour : MonoBehaviour
{
    public Class missile;
}

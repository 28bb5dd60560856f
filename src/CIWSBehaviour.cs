/*
 * One unit's CIWS module data, held by a CIWS row object.
 */
using UnityEngine;

public class CIWSBehaviour : MonoBehaviour
{
    public CIWSModuleData data;
}

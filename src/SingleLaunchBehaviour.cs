/*
 * Holds the prepared DeployedUnit that one take-off row of the launch panel stands for.
 */
using UnityEngine;

public class SingleLaunchBehaviour : MonoBehaviour
{
    public DeployedUnit stored;
}

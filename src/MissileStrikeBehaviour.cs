using UnityEngine;

public class MissileStrikeBehaviour : MonoBehaviour
{
    public Class missile;
    // How many missiles the Fire button launches, and how many are ready.
    public int currentNumber;
    public int max;
}

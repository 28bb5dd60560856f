using System.Collections.Generic;
using UnityEngine;

public class LaunchBehaviour : MonoBehaviour
{
    public Class launchedClass;
    // How many aircraft the Prepare button readies, and what each carries.
    public int currentNumber;
    public Dictionary<Class, int> loadout;
}

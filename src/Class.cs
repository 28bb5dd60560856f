using System.Collections.Generic;

/// <summary>
/// A class of ship, aircraft or missile: what every unit of it can fire, carry and do.
/// </summary>
public class Class
{
    private string name;
    private float optimalRange;
    private float speed;
    private List<Class> missileAutoDef = new List<Class>();
    private List<Class> missilesStrike = new List<Class>();
    private List<Class> vehicles = new List<Class>();
    private List<Module> modules = new List<Module>();
    // What a new unit of this class carries, and how many of each.
    private Dictionary<Class, int> loadout = new Dictionary<Class, int>();

    public Class(string name, float optimalRange, float speed)
    {
        this.name = name;
        this.optimalRange = optimalRange;
        this.speed = speed;
    }

    public string getName()
    {
        return name;
    }

    public float getOptimalRange()
    {
        return optimalRange;
    }

    public float getSpeed()
    {
        return speed;
    }

    /// <summary>
    /// The SAMs that units of this class carry, in the order the defence tries them.
    /// </summary>
    public List<Class> getMissileAutoDef()
    {
        return missileAutoDef;
    }

    public List<Class> getMissilesStrike()
    {
        return missilesStrike;
    }

    /// <summary>
    /// The aircraft that units of this class carry.
    /// </summary>
    public List<Class> getVehicles()
    {
        return vehicles;
    }

    public List<Module> getModules()
    {
        return modules;
    }

    public Dictionary<Class, int> getLoadout()
    {
        return loadout;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit on the map or in a hangar: a ship, an aircraft or a missile, with what it carries. A
/// missile is a unit whose class is among its launcher's SAMs or strike missiles.
/// </summary>
public class DeployedUnit
{
    private Class unitClass;
    private Country country;
    private GameVertex position;
    // Radians from the x axis.
    private float heading = 0.0f;
    private float targetSpeed = 0.0f;
    // The lit speed button, -1 when stopped.
    private int speedStep = -1;
    // Missile control: true while the unit may fire missiles.
    private bool emcon = true;
    private bool displayRadar = false;
    private DeployedUnit target;
    private DeployedUnit launcher;
    private Dictionary<Class, int> stock;
    private Dictionary<Class, int> antimissileSalvo = new Dictionary<Class, int>();
    private List<Tuple<Module, ModuleData>> modules = new List<Tuple<Module, ModuleData>>();
    private List<DeployedUnit> prepared = new List<DeployedUnit>();

    public DeployedUnit(Class unitClass, Country country, GameVertex position, Dictionary<Class, int> loadout, DeployedUnit launcher)
    {
        this.unitClass = unitClass;
        this.country = country;
        this.position = position;
        this.launcher = launcher;
        stock = new Dictionary<Class, int>(loadout);
        foreach (Module module in unitClass.getModules())
        {
            // A CIWS is the only kind of module.
            modules.Add(new Tuple<Module, ModuleData>(module, new CIWSModuleData((CIWSModule)module, this)));
        }
    }

    public Class getClass()
    {
        return unitClass;
    }

    public Country getCountry()
    {
        return country;
    }

    public GameVertex getPosition()
    {
        return position;
    }

    public DeployedUnit getTarget()
    {
        return target;
    }

    public void setTarget(DeployedUnit target)
    {
        this.target = target;
    }

    public DeployedUnit getLauncher()
    {
        return launcher;
    }

    public List<Tuple<Module, ModuleData>> getModules()
    {
        return modules;
    }

    public List<DeployedUnit> getPrepared()
    {
        return prepared;
    }

    public bool isEMCON()
    {
        return emcon;
    }

    public void switchEMCON()
    {
        emcon = !emcon;
    }

    public bool isDisplayRadar()
    {
        return displayRadar;
    }

    public void switchDisplayRadar()
    {
        displayRadar = !displayRadar;
    }

    public int getSpeedStep()
    {
        return speedStep;
    }

    /// <summary>
    /// A missile flies at its class's speed; other units at their target speed.
    /// </summary>
    public float getSpeed()
    {
        return isMissile() ? unitClass.getSpeed() : targetSpeed;
    }

    public void setTargetSpeed(float fraction, int step)
    {
        targetSpeed = fraction * unitClass.getSpeed();
        speedStep = step;
    }

    public int getAntimissileSalvo(Class missile)
    {
        int salvo;
        return antimissileSalvo.TryGetValue(missile, out salvo) ? salvo : 1;
    }

    public void setAntimissileSalvo(Class missile, int salvo)
    {
        antimissileSalvo[missile] = salvo;
    }

    public int getNumberReadyToLaunch(Class c)
    {
        int n;
        return stock.TryGetValue(c, out n) ? n : 0;
    }

    public bool isMissile()
    {
        return launcher != null && (launcher.unitClass.getMissileAutoDef().Contains(unitClass) || launcher.unitClass.getMissilesStrike().Contains(unitClass));
    }

    public float distanceTo(DeployedUnit other)
    {
        return (other.position - position).norm();
    }

    /// <summary>
    /// Moves the unit for dt seconds. A missile flies to its target and leaves the map on arrival,
    /// taking a missile target with it; it also leaves when its target has left. Other units
    /// move along their heading, then defend themselves.
    /// </summary>
    public void update(float dt)
    {
        List<DeployedUnit> units = GameController.getUnits();
        float step = getSpeed() * dt;
        if (!isMissile())
        {
            position = new GameVertex(position.x() + Mathf.Cos(heading) * step, position.y() + Mathf.Sin(heading) * step);
            defend(units);
        }
        else if (!units.Contains(target))
        {
            units.Remove(this);
        }
        else if (distanceTo(target) <= step)
        {
            units.Remove(this);
            if (target.isMissile())
            {
                units.Remove(target);
            }
        }
        else
        {
            Vector direction = (target.position - position).normalized() * step;
            position = new GameVertex(position.x() + direction.x(), position.y() + direction.y());
        }
    }

    /// <summary>
    /// Each missile heading for this unit that none of its own missiles is heading for gets one
    /// salvo of the first SAM that may fire it.
    /// </summary>
    private void defend(List<DeployedUnit> units)
    {
        foreach (DeployedUnit missile in units.ToArray())
        {
            if (missile.target != this || !missile.isMissile() || units.Exists(u => u.launcher == this && u.target == missile))
            {
                continue;
            }
            foreach (Class sam in unitClass.getMissileAutoDef())
            {
                if (canFireMessage(sam, getAntimissileSalvo(sam), missile) == "")
                {
                    fire(sam, getAntimissileSalvo(sam), missile);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// "" when n missiles of the class may be fired at the target, else the first reason why not.
    /// </summary>
    public string canFireMessage(Class missile, int n, DeployedUnit target)
    {
        if (target == null)
        {
            return "No target";
        }
        if (target.country.getRelation(country) != Relation.Ennemy)
        {
            return "The target is not an enemy";
        }
        if (n < 1 || getNumberReadyToLaunch(missile) < n)
        {
            return "Not enough missiles ready";
        }
        if (distanceTo(target) > missile.getOptimalRange())
        {
            return "The target is out of range";
        }
        if (!emcon)
        {
            return "Missile control is off";
        }
        return "";
    }

    public void fire(Class missile, int n, DeployedUnit target)
    {
        if (canFireMessage(missile, n, target) != "")
        {
            return;
        }
        stock[missile] -= n;
        for (int i = 0; i < n; i++)
        {
            DeployedUnit launched = new DeployedUnit(missile, country, position, missile.getLoadout(), this);
            launched.target = target;
            GameController.getUnits().Add(launched);
        }
    }

    /// <summary>
    /// True while a missile of the class that this unit launched is on the map.
    /// </summary>
    public bool isFiring(Class missile)
    {
        return GameController.getUnits().Exists(u => u.launcher == this && u.unitClass == missile);
    }

    public bool canSafelyTurnOffMissileControl()
    {
        return !GameController.getUnits().Exists(u => u.launcher == this && u.isMissile());
    }

    /// <summary>
    /// Takes n aircraft of the class from the stock into the hangar, each carrying the loadout.
    /// </summary>
    public void prepare(Class vehicle, int n, Dictionary<Class, int> loadout)
    {
        if (n < 1 || n > getNumberReadyToLaunch(vehicle))
        {
            return;
        }
        stock[vehicle] -= n;
        for (int i = 0; i < n; i++)
        {
            prepared.Add(new DeployedUnit(vehicle, country, position, loadout, this));
        }
    }

    public void takeOff(DeployedUnit unit)
    {
        if (prepared.Remove(unit))
        {
            unit.position = position;
            GameController.getUnits().Add(unit);
        }
    }

    /// <summary>
    /// An aircraft on the map goes back into its launcher's stock; false for any other unit.
    /// </summary>
    public bool land()
    {
        if (launcher == null || isMissile() || !GameController.getUnits().Remove(this))
        {
            return false;
        }
        launcher.stock[unitClass] = launcher.getNumberReadyToLaunch(unitClass) + 1;
        return true;
    }
}

/*
 * Start reads the height map from streaming assets, takes its pixel bounds as the game area,
 * builds the terrain, readies the fire and launch panels, finds the pop-up and speed buttons
 * before hiding the pop-up, makes the two range circles and deploys two ships. Each Update then
 * moves every unit, shows the radar circle, lights the speed button of the selected unit and
 * refreshes its fire and launch panels. The state is static, so the GUI handlers reach it through
 * static calls, most of which do nothing while no unit is selected.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the battle scene and holds its state: the game area, the units on the map and the
/// selected unit, which the GUI's handlers act on.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Inclusive bounds in pixels: a 256 by 256 map gives 0 to 255 on each axis.
    /// </summary>
    public static float minX, minY, maxX, maxY;
    private static Texture2D heightMap;
    private static List<DeployedUnit> units;
    private static DeployedUnit selectedUnit;
    private static Country player;
    private static GameObject popUp;
    private static List<OnOffButton> speedButtons;
    private static GameObject radarCircle;
    private static GameObject rangeCircle;

    void Start()
    {
        // The game area is the height map's pixels.
        heightMap = new Texture2D(2, 2);
        // LoadImage replaces the 2 by 2 starting size with the image's own size.
        heightMap.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Map/heightMap.png")));
        minX = 0;
        minY = 0;
        maxX = heightMap.width - 1;
        maxY = heightMap.height - 1;
        new VolumeTerrain();

        FireManagement.init();
        LaunchManagement.init();
        // GameObject.Find sees only active objects, so the pop-up is found here while still active
        // and hidden only afterwards.
        popUp = GameObject.Find("Canvas/PopUp");
        speedButtons = new List<OnOffButton>();
        // Buttons are listed in child order, so a list index equals the speed step that lights
        // that button.
        foreach (Transform child in GameObject.Find("Canvas/GUI/Speed").transform)
        {
            speedButtons.Add(child.GetComponent<OnOffButton>());
        }
        popUp.SetActive(false);

        // Both circles start hidden; Update and the range handlers show them.
        radarCircle = new GameObject("RadarCircle");
        rangeCircle = new GameObject("RangeCircle");
        radarCircle.SetActive(false);
        rangeCircle.SetActive(false);

        // These fields are static and outlive a scene, so each Start clears the units and the
        // selection.
        units = new List<DeployedUnit>();
        selectedUnit = null;
        deployScenario();
    }

    /// <summary>
    /// One player frigate with a helicopter, and one enemy destroyer within its long range.
    /// </summary>
    private static void deployScenario()
    {
        // Class arguments are name, optimal range and speed.
        Class samShort = new Class("SAM-S", 30, 90);
        Class samLong = new Class("SAM-L", 80, 90);
        Class asmShort = new Class("ASM-S", 100, 40);
        Class asmLong = new Class("ASM-L", 160, 40);
        Class airMissile = new Class("ASM-A", 60, 40);
        Class helicopter = new Class("Helicopter", 120, 30);
        helicopter.getMissilesStrike().Add(airMissile);
        helicopter.getLoadout()[airMissile] = 1;

        Class frigate = new Class("Frigate", 150, 10);
        Class destroyer = new Class("Destroyer", 150, 10);
        foreach (Class ship in new Class[] { frigate, destroyer })
        {
            ship.getMissileAutoDef().AddRange(new Class[] { samShort, samLong });
            ship.getMissilesStrike().AddRange(new Class[] { asmShort, asmLong });
            ship.getModules().Add(new CIWSModule("CIWS", 10));
            ship.getLoadout()[samShort] = 4;
            ship.getLoadout()[samLong] = 2;
            ship.getLoadout()[asmShort] = 4;
            ship.getLoadout()[asmLong] = 4;
        }
        frigate.getVehicles().Add(helicopter);
        frigate.getLoadout()[helicopter] = 2;

        player = new Country("Player");
        Country enemy = new Country("Enemy");
        // The ships are 120 apart: inside 150 and ASM-L's 160, beyond ASM-S's 100 and both SAMs'
        // 30 and 80, so of the strike missiles only ASM-L is in range at the start.
        units.Add(new DeployedUnit(frigate, player, new GameVertex(60, 128), frigate.getLoadout(), null));
        units.Add(new DeployedUnit(destroyer, enemy, new GameVertex(180, 128), destroyer.getLoadout(), null));
    }

    void Update()
    {
        // Iterates a copy because updates remove missiles and fire adds new ones. The Contains
        // check skips a unit removed earlier in this pass, such as a missile struck by an
        // interceptor. Units added during the pass first move next frame.
        foreach (DeployedUnit unit in units.ToArray())
        {
            if (units.Contains(unit))
            {
                unit.update(Time.deltaTime);
            }
        }

        radarCircle.SetActive(selectedUnit != null && selectedUnit.isDisplayRadar());
        for (int i = 0; i < speedButtons.Count; i++)
        {
            // A stopped unit's step is -1, which lights no button.
            speedButtons[i].setState(selectedUnit != null && selectedUnit.getSpeedStep() == i);
        }
        if (selectedUnit != null)
        {
            place(radarCircle, selectedUnit.getClass().getOptimalRange());
            // The range circle keeps the radius it was given and is moved along with the unit.
            place(rangeCircle, rangeCircle.transform.localScale.x);
            FireManagement.updateFire(selectedUnit);
            LaunchManagement.updateLaunch(selectedUnit);
        }
    }

    /// <summary>
    /// Centres the circle on the selected unit; its scale is its radius.
    /// </summary>
    private static void place(GameObject circle, float radius)
    {
        GameVertex position = selectedUnit.getPosition();
        circle.transform.position = new Vector3(position.x(), position.y());
        circle.transform.localScale = new Vector3(radius, radius, 1);
    }

    public static List<DeployedUnit> getUnits()
    {
        return units;
    }

    public static Country getPlayer()
    {
        return player;
    }

    /// <summary>
    /// Altitude at a point: the red channel of a land pixel (no blue), 0 at sea.
    /// </summary>
    public static float altitudeAt(GameVertex v)
    {
        // Coordinates are truncated to a pixel: (60.7, 128.2) reads pixel (60, 128).
        Color pixel = heightMap.GetPixel((int)v.x(), (int)v.y());
        return pixel.b == 0 ? pixel.r : 0;
    }

    public static void selectUnit(DeployedUnit unit)
    {
        selectedUnit = unit;
        FireManagement.constructFire(unit);
        LaunchManagement.constructLaunch(unit);
    }

    public static void setTargetSelectedUnit(DeployedUnit target)
    {
        if (selectedUnit != null)
        {
            selectedUnit.setTarget(target);
        }
    }

    public static DeployedUnit getInfoSelectedUnit()
    {
        return selectedUnit;
    }

    public static void switchEMCONSelectedUnit()
    {
        if (selectedUnit != null)
        {
            selectedUnit.switchEMCON();
        }
    }

    public static void switchDisplayRadarSelectedUnit()
    {
        if (selectedUnit != null)
        {
            selectedUnit.switchDisplayRadar();
        }
    }

    public static void stopSelectedUnit()
    {
        // Step -1 leaves every speed button unlit.
        setTargetSpeedSelectedUnit(0, -1);
    }

    public static void setTargetSpeedSelectedUnit(float fraction, int step)
    {
        if (selectedUnit != null)
        {
            selectedUnit.setTargetSpeed(fraction, step);
        }
    }

    public static void setAntimissileSalvoSelectedUnit(Class missile, int salvo)
    {
        if (selectedUnit != null)
        {
            selectedUnit.setAntimissileSalvo(missile, salvo);
            // The fire panel is rebuilt so that it shows the new salvo.
            FireManagement.constructFire(selectedUnit);
        }
    }

    public static void fireMissilesSelectedUnit(Class missile, int n)
    {
        if (selectedUnit != null)
        {
            // Fires at the unit's current target; fire does nothing when canFireMessage gives a
            // reason.
            selectedUnit.fire(missile, n, selectedUnit.getTarget());
        }
    }

    public static void prepareSelectedUnit(Class vehicle, int n, Dictionary<Class, int> loadout)
    {
        if (selectedUnit != null)
        {
            selectedUnit.prepare(vehicle, n, loadout);
            LaunchManagement.constructLaunch(selectedUnit);
        }
    }

    public static void takeOffSelectedUnit(DeployedUnit unit)
    {
        if (selectedUnit != null)
        {
            selectedUnit.takeOff(unit);
            LaunchManagement.constructLaunch(selectedUnit);
        }
    }

    /// <summary>
    /// Lands the selected aircraft and selects its carrier.
    /// </summary>
    public static void landSelectedUnit()
    {
        if (selectedUnit != null && selectedUnit.land())
        {
            // land has taken the aircraft off the map, so its carrier is selected and its panels
            // rebuilt.
            selectUnit(selectedUnit.getLauncher());
        }
    }

    public static void showRangeSelected(float range)
    {
        if (selectedUnit != null)
        {
            rangeCircle.SetActive(true);
            // The circle shows only while a unit is selected; unshowRangeSelected hides it in any
            // case.
            place(rangeCircle, range);
        }
    }

    public static void unshowRangeSelected()
    {
        rangeCircle.SetActive(false);
    }

    public static void showPopUp()
    {
        popUp.SetActive(true);
    }

    public static void deleteAllChildren(Transform parent, bool immediate)
    {
        foreach (Transform child in parent)
        {
            if (immediate)
            {
                // DestroyImmediate removes the child now, while Object.Destroy waits for the end
                // of the frame, so those children remain until then.
                Object.DestroyImmediate(child.gameObject);
            }
            else
            {
                Object.Destroy(child.gameObject);
            }
        }
    }
}

/*
 * Checks the battle scene's Launch panel: preparing helicopters from the ship's stock, the limits
 * of the number picker, and a helicopter that takes off, fires its one missile and lands back on
 * the ship.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : BattleScene
{
    /// <summary>
    /// The ship's first vehicle class, read fresh through units[0].
    /// </summary>
    private static Class helicopter { get { return units[0].getClass().getVehicles()[0]; } }

    [Fact]
    public void prepareLaysTakeOffRowsAndLowersTheStock()
    {
        // One + click prepares two helicopters, which empties the stock of 2. Each Prepared row
        // keeps its stored object, in the order getPrepared returns them.
        run("select 0", "click Canvas/GUI/Launch/Vehicles/0/Number/+", "click Canvas/GUI/Launch/Vehicles/0/Prepare");
        Assert.Equal(0, units[0].getNumberReadyToLaunch(helicopter));
        Assert.Equal(new[] { "Helicopter", "Helicopter" }, rows("Launch/Prepared").Select(r => text(r, "Name")));
        Assert.Equal(units[0].getPrepared(), rows("Launch/Prepared").Select(r => r.GetComponent<SingleLaunchBehaviour>().stored));
        // With nothing left the number stays at 1 and Prepare is off.
        Transform row = rows("Launch/Vehicles")[0];
        Assert.Equal("1", text(row, "Number/Text"));
        Assert.False(row.Find("Prepare").GetComponent<Button>().interactable);
    }

    [Fact]
    public void plusStopsAtTheStockAndMinusAtOne()
    {
        run("select 0");
        Transform row = rows("Launch/Vehicles")[0];
        // Minus is off at 1 from the start, and + stops at the stock of 2.
        Assert.False(row.Find("Number/-").GetComponent<Button>().interactable);
        run("click Canvas/GUI/Launch/Vehicles/0/Number/+", "click Canvas/GUI/Launch/Vehicles/0/Number/+");
        Assert.Equal("2", text(row, "Number/Text"));
        Assert.False(row.Find("Number/+").GetComponent<Button>().interactable);
        run("click Canvas/GUI/Launch/Vehicles/0/Number/-", "click Canvas/GUI/Launch/Vehicles/0/Number/-");
        Assert.Equal("1", text(row, "Number/Text"));
        run("enter Canvas/GUI/Launch/Vehicles/0");
        // Entering the row shows the helicopter's range circle, scaled 120.
        Assert.Equal(120, GameObject.Find("RangeCircle").transform.localScale.x);
    }

    [Fact]
    public void anAircraftTakesOffFiresItsLoadoutAndLands()
    {
        // Taking off removes the Prepared row and adds the helicopter as units[2] at the ship's x.
        run("select 0", "click Canvas/GUI/Launch/Vehicles/0/Prepare", "click Canvas/GUI/Launch/Prepared/0/TakeOff");
        Assert.Empty(rows("Launch/Prepared"));
        DeployedUnit aircraft = units[2];
        Assert.Equal(helicopter, aircraft.getClass());
        Assert.Equal(units[0].getPosition().x(), aircraft.getPosition().x());

        run("select 2", "click Canvas/GUI/Speed/Flank", "frames 60");
        Class missile = helicopter.getMissilesStrike()[0];
        Assert.Equal(1, aircraft.getNumberReadyToLaunch(missile));
        // Firing at the enemy spends the one missile, which becomes units[3] with the helicopter
        // as its launcher.
        run("target 1", "click Canvas/GUI/Fire/Strike/0/FireButton");
        Assert.Equal(0, aircraft.getNumberReadyToLaunch(missile));
        Assert.Same(aircraft, units[3].getLauncher());

        // Landing removes the helicopter from the units, hands the selection back to the ship and
        // returns it to the stock, which is 2 again.
        run("click Canvas/GUI/Launch/Land");
        Assert.DoesNotContain(aircraft, units);
        Assert.Same(units[0], GameController.getInfoSelectedUnit());
        Assert.Equal(2, units[0].getNumberReadyToLaunch(helicopter));
    }
}

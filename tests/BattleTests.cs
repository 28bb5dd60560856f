/*
 * Drives the host's battle scene through text commands (select, target, click, enter, exit,
 * frames) and checks both the game's units and the GUI rows it lays out. BattleScene writes a
 * uniform 256×256 height map before building the scene, so each test starts from the same two
 * units: units[0] is the player's ship and units[1] the enemy, with launched missiles and aircraft
 * appended after them. Helpers find GUI objects under Canvas/GUI, read row texts and run frames
 * until a condition holds. The units and the scene are static, so each command changes the state
 * that the following assertions read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The host's battle scene on a blank height map.
/// </summary>
public abstract class BattleScene : SceneTest
{
    protected BattleScene()
    {
        // The height map is written before Host.build, so the battle scene finds it when it is
        // built.
        image("Assets/StreamingAssets/Map/heightMap.png", 256, 256, (x, y) => System.Drawing.Color.White);
        Host.build("battle");
    }

    /// <summary>
    /// This is read fresh from GameController on every use, so indexes follow units as they are
    /// added and removed.
    /// </summary>
    protected static List<DeployedUnit> units { get { return GameController.getUnits(); } }

    protected static GameObject at(string path)
    {
        // It returns null when the object is absent, and the tab test uses that to check that a
        // panel is hidden.
        return GameObject.Find("Canvas/GUI/" + path);
    }

    protected static Transform[] rows(string panel)
    {
        // The panel is found through Fire's parent, so a path such as "Fire/SAM" is relative to
        // Canvas/GUI, and its children, in order, are the rows.
        return at("Fire").transform.parent.Find(panel).Cast<Transform>().ToArray();
    }

    protected static string text(Transform row, string path)
    {
        return row.Find(path).GetComponent<Text>().text;
    }

    protected static Class strike(string name)
    {
        // First throws when the ship's class has no strike missile with that name.
        return units[0].getClass().getMissilesStrike().First(c => c.getName() == name);
    }

    // Frames until the test holds, at most n.
    protected static void until(System.Func<bool> test, int n = 300)
    {
        // Up to n frames are run, and the assert after the loop fails the test if the condition
        // still does not hold.
        for (int i = 0; i < n && !test(); i++) run("frames 1");
        Assert.True(test());
    }
}

public class BattleTests : BattleScene
{
    [Fact]
    public void selectingTheShipLaysItsFireRows()
    {
        // On selection the second SAM row sits 40 below the first, and of the four salvo buttons
        // only the first is lit, which is a salvo of 1.
        run("select 0");
        Transform[] sams = rows("Fire/SAM");
        Assert.Equal(new[] { "SAM-S", "SAM-L" }, sams.Select(r => text(r, "Name")));
        Assert.Equal(-40, sams[1].localPosition.y);
        Assert.Equal(new[] { true, false, false, false }, sams[0].Find("Numbers").Cast<Transform>().Select(b => b.GetComponent<OnOffButton>().state));
        Assert.Equal(new[] { "ASM-S", "ASM-L" }, rows("Fire/Strike").Select(r => text(r, "Name")));
        Assert.Equal("CIWS", text(rows("Fire/CIWS").Single(), "Name"));
    }

    [Fact]
    public void aTabShowsItsPanelAndHidesTheOthers()
    {
        // Clicking a tab leaves only its own panel in the scene, and the other panels are found as
        // null.
        run("select 0", "click Canvas/GUI/Fire/Tabs/CIWS");
        Assert.NotNull(at("Fire/CIWS"));
        Assert.Null(at("Fire/SAM"));
        Assert.Null(at("Fire/Strike"));
        run("click Canvas/GUI/Fire/Tabs/Strike");
        Assert.NotNull(at("Fire/Strike"));
        Assert.Null(at("Fire/CIWS"));
    }

    [Fact]
    public void theStrikeRowCountsClampsAndAllowsFire()
    {
        run("select 0", "click Canvas/GUI/Fire/Tabs/Strike");
        // Row 1 is ASM-L, with 4 in stock and no target yet, so Fire is off and the tooltip gives
        // that reason.
        Transform row = rows("Fire/Strike")[1];
        Assert.Equal("LEFT : 4", text(row, "Left/Text"));
        Assert.False(row.Find("FireButton").GetComponent<Button>().interactable);
        Assert.Equal("No target", row.Find("FireButton").GetComponent<ToolTip>().text);

        // Starting from 1, three clicks reach the stock of 4, after which + is disabled and a
        // fourth click is refused and reported in the command output.
        run("click Canvas/GUI/Fire/Strike/1/Number/+", "click Canvas/GUI/Fire/Strike/1/Number/+", "click Canvas/GUI/Fire/Strike/1/Number/+");
        Assert.Equal("4", text(row, "Number/Text"));
        Assert.False(row.Find("Number/+").GetComponent<Button>().interactable);
        Assert.Contains("+ cannot be clicked", run("click Canvas/GUI/Fire/Strike/1/Number/+"));
        Assert.Equal("4", text(row, "Number/Text"));

        // Targeting unit 1 enables Fire for ASM-L and clears its tooltip.
        run("target 1");
        Assert.True(row.Find("FireButton").GetComponent<Button>().interactable);
        Assert.Equal("", row.Find("FireButton").GetComponent<ToolTip>().text);
        // The shorter missile cannot reach the destroyer.
        Assert.Equal("The target is out of range", rows("Fire/Strike")[0].Find("FireButton").GetComponent<ToolTip>().text);
    }

    [Fact]
    public void canFireMessageGivesTheFirstReason()
    {
        // Each check gives its own reason: no target, a target that is not an enemy, a count of 0
        // or 5 against 4 ready, and a target out of range.
        DeployedUnit ship = units[0], enemy = units[1];
        Class asm = strike("ASM-L");
        Assert.Equal("No target", ship.canFireMessage(asm, 1, null));
        Assert.Equal("The target is not an enemy", ship.canFireMessage(asm, 1, ship));
        Assert.Equal("Not enough missiles ready", ship.canFireMessage(asm, 5, enemy));
        Assert.Equal("Not enough missiles ready", ship.canFireMessage(asm, 0, enemy));
        Assert.Equal("The target is out of range", ship.canFireMessage(strike("ASM-S"), 1, enemy));
        // After EMCON is clicked, an ASM-L that passed the other checks fails only on missile
        // control. A country is Player to itself, but a separate Country named Player counts as
        // Ennemy.
        run("select 0", "click Canvas/GUI/EMCON");
        Assert.Equal("Missile control is off", ship.canFireMessage(asm, 1, enemy));
        Assert.Equal(Relation.Player, ship.getCountry().getRelation(ship.getCountry()));
        Assert.Equal(Relation.Ennemy, ship.getCountry().getRelation(new Country("Player")));
    }

    [Fact]
    public void fireLaunchesTheChosenNumberWhichReachTheTarget()
    {
        // The enemy's missile control is off, so nothing intercepts.
        run("select 1", "click Canvas/GUI/EMCON", "select 0", "target 1", "click Canvas/GUI/Fire/Tabs/Strike",
            "click Canvas/GUI/Fire/Strike/1/Number/+", "click Canvas/GUI/Fire/Strike/1/FireButton");
        // One + click sets the count to 2, so two ASM-L units are added, the stock drops from 4 to
        // 2 and show prints LEFT : 2.
        Assert.Equal(2, units.Count(u => u.getClass().getName() == "ASM-L"));
        Assert.Equal(2, units[0].getNumberReadyToLaunch(strike("ASM-L")));
        Assert.True(units[0].isFiring(strike("ASM-L")));
        Assert.Contains("LEFT : 2", run("show"));

        // The missiles leave the unit list on reaching the target, leaving the ship and the enemy,
        // and firing is over once none are in flight.
        until(() => units.Count == 2);
        Assert.False(units[0].isFiring(strike("ASM-L")));
    }

    [Fact]
    public void theEnemyInterceptsWithItsSalvoThenItsCIWSFires()
    {
        // The enemy's long SAM salvo is set to 2.
        run("select 1", "click Canvas/GUI/Fire/SAM/1/Numbers/1", "select 0", "target 1", "click Canvas/GUI/Fire/Tabs/Strike", "click Canvas/GUI/Fire/Strike/1/FireButton");
        // units[2] is the fired ASM-L, and the enemy answers with two SAM-L, both aimed at it,
        // launched while it is within 80.
        DeployedUnit missile = units[2];
        until(() => units.Count > 3);
        Assert.Equal(new[] { "SAM-L", "SAM-L" }, units.Skip(3).Select(u => u.getClass().getName()));
        Assert.All(units.Skip(3), u => Assert.Same(missile, u.getTarget()));
        Assert.True(units[1].distanceTo(missile) <= 80);
        until(() => units.Count == 2);

        // Without missile control the enemy fires no SAM, and its CIWS fires within range.
        CIWSModuleData ciws = (CIWSModuleData)units[1].getModules()[0]._2;
        // With EMCON off the enemy launches nothing, so there are still 3 units when the CIWS,
        // read from the enemy's first module, starts firing within 10. The missile is gone by the
        // time it stops.
        run("select 1", "click Canvas/GUI/EMCON", "select 0", "click Canvas/GUI/Fire/Strike/1/FireButton");
        missile = units[2];
        until(() => ciws.isFiring());
        Assert.True(units[1].distanceTo(missile) <= 10);
        Assert.Equal(3, units.Count);
        until(() => !ciws.isFiring());
        Assert.Equal(2, units.Count);
    }

    [Fact]
    public void missileControlStaysOnWhileOwnMissilesFly()
    {
        // Firing at an enemy without missile control leaves one missile in flight, and an EMCON
        // click then leaves control on and opens a pop-up, which a click closes.
        run("select 1", "click Canvas/GUI/EMCON", "select 0", "target 1", "click Canvas/GUI/Fire/Tabs/Strike", "click Canvas/GUI/Fire/Strike/1/FireButton");
        Assert.Null(GameObject.Find("Canvas/PopUp"));
        run("click Canvas/GUI/EMCON");
        Assert.True(units[0].isEMCON());
        Assert.NotNull(GameObject.Find("Canvas/PopUp"));
        run("click Canvas/PopUp");
        Assert.Null(GameObject.Find("Canvas/PopUp"));

        // Once the missile is gone, EMCON toggles off and on again.
        until(() => units.Count == 2);
        run("click Canvas/GUI/EMCON");
        Assert.False(units[0].isEMCON());
        run("click Canvas/GUI/EMCON");
        Assert.True(units[0].isEMCON());
    }

    [Fact]
    public void speedsAndStopMoveTheShip()
    {
        // The ship starts at x = 60, the centre later shown by the range circle, so 30 frames add
        // 10 to reach 70.
        run("select 0", "click Canvas/GUI/Speed/Flank", "frames 29");
        // 30 frames of a thirtieth of a second at the full speed of 10.
        Assert.Equal(70, units[0].getPosition().x(), 3);
        // Flank is the last of the four speed buttons and the only one lit.
        Assert.Equal(new[] { false, false, false, true }, at("Speed").transform.Cast<Transform>().Select(b => b.GetComponent<OnOffButton>().state));

        run("click Canvas/GUI/Speed/OneThird");
        // OneThird sets the speed to 3.3 and lights its own button.
        Assert.Equal(3.3f, units[0].getSpeed(), 3);
        Assert.True(at("Speed/OneThird").GetComponent<OnOffButton>().state);

        // Stop halts the ship: ten more frames leave x unchanged, and no speed button stays lit.
        run("click Canvas/GUI/Stop");
        float x = units[0].getPosition().x();
        run("frames 10");
        Assert.Equal(x, units[0].getPosition().x());
        Assert.DoesNotContain(at("Speed").transform.Cast<Transform>(), b => b.GetComponent<OnOffButton>().state);
    }

    [Fact]
    public void aSalvoClickRelightsTheNumbers()
    {
        // Salvo button i sets a salvo of i + 1, so Numbers/2 gives 3 and the lit button moves from
        // 0 to 2.
        run("select 0", "click Canvas/GUI/Fire/SAM/0/Numbers/2");
        Class sam = units[0].getClass().getMissileAutoDef()[0];
        Assert.Equal(3, units[0].getAntimissileSalvo(sam));
        Assert.Equal(new[] { false, false, true, false }, rows("Fire/SAM")[0].Find("Numbers").Cast<Transform>().Select(b => b.GetComponent<OnOffButton>().state));
    }

    [Fact]
    public void rangeAndRadarCirclesShowAroundTheSelectedUnit()
    {
        // Entering the ASM-L row shows a range circle at the ship's position (60, 128), scaled 160
        // along x. Exiting the row removes it.
        run("select 0", "click Canvas/GUI/Fire/Tabs/Strike", "enter Canvas/GUI/Fire/Strike/1");
        GameObject range = GameObject.Find("RangeCircle");
        Assert.Equal(160, range.transform.localScale.x);
        Assert.Equal(new Vector3(60, 128), range.transform.position);
        run("exit Canvas/GUI/Fire/Strike/1");
        Assert.Null(GameObject.Find("RangeCircle"));

        // Radar toggles a circle scaled 150, and a second click removes it.
        run("click Canvas/GUI/Radar");
        Assert.Equal(150, GameObject.Find("RadarCircle").transform.localScale.x);
        run("click Canvas/GUI/Radar");
        Assert.Null(GameObject.Find("RadarCircle"));
    }

    [Fact]
    public void volumeTerrainFollowsTheHeightMapToItsEdges()
    {
        // The image's top row is land (no blue) rising with x; the rest is sea.
        image("Assets/StreamingAssets/Map/heightMap.png", 64, 32, (x, y) => System.Drawing.Color.FromArgb(x * 4, 0, y == 0 ? 0 : 255));
        Host.build("battle");
        // The terrain is the one root object with a MeshCollider. Its depth is minus red/255, so x
        // = 63 (red 252) gives -252/255 and x = 32 (red 128) gives -128/255, and vertices reach
        // the image's last pixel at 63, 31.
        Vector3[] vertices = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Single(g => g.GetComponent<MeshCollider>() != null).GetComponent<MeshFilter>().mesh.vertices;
        Assert.Equal(Constants.GRID_SIZE * Constants.GRID_SIZE, vertices.Length);
        Assert.Equal(new Vector3(63, 31, -252 / 255f), vertices.Last());
        Assert.Equal(new Vector3(0, 0, 0), vertices[0]);
        Assert.Equal(new Vector3(32, 31, -128 / 255f), vertices[32 * Constants.GRID_SIZE + 63]);
    }
}

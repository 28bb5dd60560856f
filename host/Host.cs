// The host: a short example program that plays Unity's part for the scripts in src/. It builds
// the scene that a script expects, runs its behaviours' Start and Update frame by frame, and
// turns the commands typed on standard input into the clicks and pointer moves that the scene's
// buttons and rows would get. Nothing is rendered: `show` prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Which scene build last made; show uses it to choose what to print, so any other scene prints
/// only its frame number.
/// </summary>
public static class Host
{
    private static string scene;
    /// <summary>
    /// Behaviours whose Start has run. HashSet.Add returns false for one already present, so frame
    /// calls Start once per behaviour. build replaces the set, so a rebuilt scene starts over.
    /// </summary>
    private static HashSet<MonoBehaviour> started;
    /// <summary>
    /// The TestSphere mesh's vertex count, read in buildGlobe before any frame runs, so that show
    /// can print it beside the count the mesh has now.
    /// </summary>
    private static int testSphereVertices;

    /// <summary>
    /// The first argument names the scene, battle when there is none. Each line of standard input
    /// is then run as one command until input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        build(args.Length > 0 ? args[0] : "battle");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                command(line, Console.Out);
            }
            catch (Exception e)
            {
                // Start and Update are called through reflection, which wraps what they throw in a
                // TargetInvocationException, so the inner message is printed. The loop then goes
                // on with the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Empties the scene, builds the named one and runs its first frame.
    /// </summary>
    public static void build(string name)
    {
        // Destroys the roots of any scene built before, so build can run again in the same
        // process.
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            UnityEngine.Object.Destroy(root);
        }
        scene = name;
        started = new HashSet<MonoBehaviour>();
        Time.frameCount = 0;
        // A fixed step of one thirtieth of a second makes each run of the same commands move units
        // by the same amounts.
        Time.deltaTime = 1f / 30;
        if (name == "globe")
        {
            buildGlobe();
        }
        else if (name == "battle")
        {
            buildBattle();
        }
        else
        {
            // Any other name is taken as a behaviour type in GameController's assembly and put
            // alone on an object of that name. GetType throws when no such type exists.
            new GameObject(name).AddComponent(typeof(GameController).Assembly.GetType(name, true));
        }
        // Running a frame at once means every behaviour has had Start and one Update before the
        // first command is read.
        frame();
    }

    /// <summary>
    /// Start for the behaviours that have not started, then Update for those that have.
    /// </summary>
    private static void frame()
    {
        Time.frameCount++;
        // All Starts run before any Update. The list is collected again for the second pass, so a
        // behaviour created during a Start is found there but is not yet in started; it starts in
        // the next frame.
        foreach (MonoBehaviour behaviour in behaviours())
        {
            if (started.Add(behaviour)) call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours())
        {
            if (started.Contains(behaviour)) call(behaviour, "Update");
        }
    }

    private static List<MonoBehaviour> behaviours()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>()).Where(b => b.enabled).ToList();
    }

    private static void call(MonoBehaviour behaviour, string method)
    {
        // Private methods are looked up too, since Start and Update are often declared without a
        // modifier. A behaviour without the method is passed over.
        MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info != null) info.Invoke(behaviour, null);
    }

    /// <summary>
    /// Runs one command; a click, a selection or a pointer move ends with a frame.
    /// </summary>
    public static void command(string line, TextWriter output)
    {
        // Repeated spaces give no empty words, and a blank line does nothing and runs no frame.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "frames":
                // frames n runs n frames and returns with no extra frame; n of zero or less runs
                // none.
                for (int i = int.Parse(words[1]); i > 0; i--) frame();
                return;
            case "axis":
                // Parsed with the invariant culture, so 0.5 means one half whatever the machine's
                // locale. Setting an axis runs no frame; its effect shows on the next one.
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return;
            case "select":
                // The number is an index into the unit list as it stands now. It shifts when a
                // missile leaves the list, so the indices printed by show are the ones to use.
                GameController.selectUnit(GameController.getUnits()[int.Parse(words[1])]);
                break;
            case "target":
                GameController.setTargetSelectedUnit(GameController.getUnits()[int.Parse(words[1])]);
                break;
            case "click":
                GameObject clicked = find(words[1]);
                Button button = clicked.GetComponent<Button>();
                // activeInHierarchy is false when the object or any parent is inactive, such as a
                // button on a hidden tab panel. A refused click still ends with the frame below.
                if (!clicked.activeInHierarchy || !button.interactable) output.WriteLine(words[1] + " cannot be clicked");
                else button.onClick(button);
                break;
            case "enter":
            case "exit":
                point(find(words[1]), words[0] == "enter");
                break;
            case "show":
                show(output);
                return;
            default:
                output.WriteLine("unknown command: " + line);
                return;
        }
        // select, target, click, enter and exit all reach this frame, so GameController's Update
        // redraws the panels and circles from the new state before the next command.
        frame();
    }

    /// <summary>
    /// The object at the path from a root; a number picks that child.
    /// </summary>
    private static GameObject find(string path)
    {
        // The first part names a root, and First throws when no root has that name. Each later
        // part is a child name or a child index, so a child named with digits is reached only by
        // index: in Templates/Fire/SAM/Numbers/1 the last part picks the button named 2.
        string[] parts = path.Split('/');
        Transform found = SceneManager.GetActiveScene().GetRootGameObjects().First(g => g.name == parts[0]).transform;
        foreach (string part in parts.Skip(1))
        {
            int index;
            found = int.TryParse(part, out index) ? found.GetChild(index) : found.Find(part);
        }
        return found.gameObject;
    }

    /// <summary>
    /// The pointer entering or leaving a strike or launch row.
    /// </summary>
    private static void point(GameObject row, bool enter)
    {
        GUIInputs gui = GameObject.Find("GameController").GetComponent<GUIInputs>();
        MissileStrikeBehaviour strike = row.GetComponent<MissileStrikeBehaviour>();
        LaunchBehaviour launch = row.GetComponent<LaunchBehaviour>();
        if (strike != null && enter) gui.showMissileRange(strike);
        else if (strike != null) gui.unshowMissileRange();
        else if (launch != null && enter) gui.showVehicleRange(launch);
        else if (launch != null) gui.unshowVehicleRange();
    }

    private static void show(TextWriter output)
    {
        output.WriteLine("frame " + Time.frameCount);
        if (scene == "battle")
        {
            showBattle(output);
        }
        else if (scene == "globe")
        {
            showGlobe(output);
        }
    }

    // The battle scene

    private static GameObject add(string name, Transform parent, params Type[] types)
    {
        GameObject added = new GameObject(name, types);
        added.transform.parent = parent;
        return added;
    }

    private static Button button(string name, Transform parent, Action<Button> onClick)
    {
        Button added = add(name, parent, typeof(Button)).GetComponent<Button>();
        // onClick is a plain Action<Button> field, and a click hands it the button itself, so a
        // tab's handler reaches the tab's own OnOffButton through it.
        added.onClick = onClick;
        return added;
    }

    private static Transform row(string name, Transform parent, Type behaviour)
    {
        GameObject added = add(name, parent, typeof(RectTransform), behaviour);
        added.GetComponent<RectTransform>().rect = new Rect(0, 0, 300, 40);
        add("Name", added.transform, typeof(Text));
        return added.transform;
    }

    /// <summary>
    /// The scene's controller comes first, so that it starts while every panel is still active.
    /// </summary>
    private static void buildBattle()
    {
        // GUIInputs shares the object named GameController, which point looks up by that name.
        GUIInputs gui = new GameObject("GameController", typeof(GameController), typeof(GUIInputs)).GetComponent<GUIInputs>();

        Transform canvas = new GameObject("Canvas").transform;
        Transform guiPanel = add("GUI", canvas).transform;
        Transform fire = add("Fire", guiPanel).transform;
        Transform tabs = add("Tabs", fire).transform;
        // Each tab's click goes to its own OnOffButton, whose panel is the Fire child of the same
        // name; only SAM starts on.
        foreach (string name in new[] { "SAM", "Strike", "CIWS" })
        {
            OnOffButton tab = button(name, tabs, b => b.GetComponent<OnOffButton>().click()).gameObject.AddComponent<OnOffButton>();
            tab.panel = add(name, fire);
            tab.state = name == "SAM";
        }
        Transform speed = add("Speed", guiPanel).transform;
        // The four speed buttons sit in this order under Speed, so their child indices 0 to 3 are
        // what GameController.Update compares with the selected unit's speed step. Stop lies
        // outside Speed and has no light.
        button("OneThird", speed, b => gui.buttonClickOneThird()).gameObject.AddComponent<OnOffButton>();
        button("TwoThird", speed, b => gui.buttonClickTwoThird()).gameObject.AddComponent<OnOffButton>();
        button("Full", speed, b => gui.buttonClickFull()).gameObject.AddComponent<OnOffButton>();
        button("Flank", speed, b => gui.buttonClickFlank()).gameObject.AddComponent<OnOffButton>();
        button("Stop", guiPanel, b => gui.buttonClickStop());
        button("EMCON", guiPanel, b => gui.buttonClickEMCON());
        button("Radar", guiPanel, b => gui.buttonClickDisplayRadar());
        Transform launch = add("Launch", guiPanel).transform;
        add("Vehicles", launch);
        add("Prepared", launch);
        button("Land", launch, b => gui.buttonLand());
        GameObject popUp = button("PopUp", canvas, b => b.gameObject.SetActive(false)).gameObject;
        add("Text", popUp.transform, typeof(Text)).GetComponent<Text>().text = "Missiles of this unit are still flying: missile control stays on.";

        // Templates is a root of its own, outside Canvas, so showBattle's dump never prints it.
        Transform templates = new GameObject("Templates").transform;
        Transform fireTemplates = add("Fire", templates).transform;
        Transform sam = row("SAM", fireTemplates, typeof(SAMBehaviour));
        Transform numbers = add("Numbers", sam).transform;
        button("1", numbers, gui.buttonClick1).gameObject.AddComponent<OnOffButton>();
        button("2", numbers, gui.buttonClick2).gameObject.AddComponent<OnOffButton>();
        button("3", numbers, gui.buttonClick3).gameObject.AddComponent<OnOffButton>();
        button("4", numbers, gui.buttonClick4).gameObject.AddComponent<OnOffButton>();
        add("Firing", sam);
        Transform strike = row("Strike", fireTemplates, typeof(MissileStrikeBehaviour));
        add("Text", add("Left", strike).transform, typeof(Text));
        button("FireButton", strike, gui.buttonClickFire).gameObject.AddComponent<ToolTip>();
        numberButtons(strike, gui.buttonClickMinus, gui.buttonClickPlus);
        add("Firing", strike);
        add("Firing", row("CIWS", fireTemplates, typeof(CIWSBehaviour)));

        Transform launchTemplates = add("Launch", templates).transform;
        Transform vehicle = row("Launch", launchTemplates, typeof(LaunchBehaviour));
        numberButtons(vehicle, gui.buttonClickMinusLaunch, gui.buttonClickPlusLaunch);
        button("Prepare", vehicle, gui.buttonClickPrepare);
        button("TakeOff", row("TakeOff", launchTemplates, typeof(SingleLaunchBehaviour)), gui.buttonClickTakeOff);
    }

    /// <summary>
    /// Adds a Number group with a Text child and buttons named - and +, reached by paths such as
    /// Templates/Fire/Strike/Number/+.
    /// </summary>
    private static void numberButtons(Transform row, Action<Button> minus, Action<Button> plus)
    {
        Transform number = add("Number", row).transform;
        add("Text", number, typeof(Text));
        button("-", number, minus);
        button("+", number, plus);
    }

    private static void showBattle(TextWriter output)
    {
        // GameObject.Find returns only active objects, so each circle is printed only while it is
        // shown.
        dump(GameObject.Find("Canvas").transform, 0, 0, output);
        foreach (string name in new[] { "RadarCircle", "RangeCircle" })
        {
            GameObject circle = GameObject.Find(name);
            if (circle != null) output.WriteLine(name + " at " + circle.transform.position + ", radius " + circle.transform.localScale.x);
        }
        List<DeployedUnit> units = GameController.getUnits();
        DeployedUnit selected = GameController.getInfoSelectedUnit();
        for (int i = 0; i < units.Count; i++)
        {
            DeployedUnit unit = units[i];
            DeployedUnit target = unit.getTarget();
            // The selected unit's line starts with *. A target still in the list prints by its
            // current index; one that has left it prints as gone.
            output.WriteLine((unit == selected ? "* " : "  ") + "unit " + i + ": " + unit.getClass().getName() + ", " + unit.getCountry().getRelation(GameController.getPlayer())
                + ", at (" + unit.getPosition().x().ToString("F1") + ", " + unit.getPosition().y().ToString("F1") + "), speed " + unit.getSpeed().ToString("F1")
                + ", target " + (target == null ? "none" : units.Contains(target) ? "unit " + units.IndexOf(target) : "gone")
                + ", missile control " + (unit.isEMCON() ? "on" : "off"));
        }
        if (selected != null)
        {
            // One count for each class in the selected unit's class loadout, read from its stock,
            // so a class that has been used up shows 0.
            output.WriteLine("selected stock: " + string.Join(", ", selected.getClass().getLoadout().Keys.Select(c => c.getName() + " " + selected.getNumberReadyToLaunch(c))));
        }
    }

    /// <summary>
    /// The active objects under t, one a line with its child index, text, state and tooltip.
    /// </summary>
    private static void dump(Transform t, int index, int depth, TextWriter output)
    {
        GameObject shown = t.gameObject;
        if (!shown.activeSelf) return;
        // index counts every sibling, shown or not, so the printed numbers match GetChild and can
        // be used in the paths given to find.
        string line = new string(' ', 2 * depth) + index + " " + shown.name;
        Text text = shown.GetComponent<Text>();
        OnOffButton onOff = shown.GetComponent<OnOffButton>();
        Button button = shown.GetComponent<Button>();
        ToolTip tip = shown.GetComponent<ToolTip>();
        if (text != null) line += " \"" + text.text + "\"";
        if (onOff != null) line += onOff.state ? " [on]" : " [off]";
        if (button != null && !button.interactable) line += " (disabled)";
        if (tip != null && tip.text != "") line += " tooltip: " + tip.text;
        output.WriteLine(line);
        int i = 0;
        foreach (Transform child in t)
        {
            dump(child, i++, depth + 1, output);
        }
    }

    // The globe scene

    private static void buildGlobe()
    {
        GameObject piece = new GameObject("SphereMesh", typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereMesh));
        piece.GetComponent<SphereMesh>().material = new Material();
        GameObject origin = new GameObject("Sphere", typeof(MeshFilter), typeof(MeshRenderer), typeof(OriginSphereMesh));
        origin.GetComponent<MeshFilter>().mesh = sphere(12, 24);
        origin.GetComponent<OriginSphereMesh>().sphereMesh = piece;

        GameObject test = new GameObject("TestSphere", typeof(MeshFilter), typeof(MeshRenderer), typeof(TestSphere));
        test.GetComponent<MeshFilter>().mesh = sphere(12, 24);
        test.GetComponent<TestSphere>().material = new Material();
        // Read now, before the first frame, so it is the count from before TestSphere's Start and
        // Update run.
        testSphereVertices = test.GetComponent<MeshFilter>().mesh.vertices.Length;

        Camera camera = new GameObject("Main Camera", typeof(Camera), typeof(SphereManager)).GetComponent<Camera>();
        camera.GetComponent<SphereManager>().mainCamera = camera;
    }

    /// <summary>
    /// A unit sphere of rings by segments, its poles on the x axis; the seam's vertices are doubled.
    /// </summary>
    public static Mesh sphere(int rings, int segments)
    {
        // Vertices go ring by ring, segments + 1 to a ring, so a 12 by 24 sphere has 13 times 25 =
        // 325 vertices and 12 times 24 times 2 = 576 triangles.
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        for (int i = 0; i <= rings; i++)
        {
            for (int j = 0; j <= segments; j++)
            {
                float theta = Mathf.PI * i / rings, phi = 2 * Mathf.PI * j / segments;
                vertices.Add(new Vector3(Mathf.Cos(theta), Mathf.Sin(theta) * Mathf.Cos(phi), Mathf.Sin(theta) * Mathf.Sin(phi)));
                if (i < rings && j < segments)
                {
                    // a is vertex j of ring i and b the vertex below it on ring i + 1; with 24
                    // segments the first quad gives triangles 0, 25, 1 and 1, 25, 26.
                    int a = i * (segments + 1) + j, b = a + segments + 1;
                    triangles.AddRange(new[] { a, b, a + 1, a + 1, b, b + 1 });
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }

    private static void showGlobe(TextWriter output)
    {
        foreach (SphereMesh piece in behaviours().OfType<SphereMesh>())
        {
            Mesh mesh = piece.GetComponent<MeshFilter>().mesh;
            if (mesh == null) continue;
            // uv.x is 1 at sea and 0 on land, the same for a triangle's three corners.
            int sea = mesh.uv.Count(uv => uv.x == 1) / 3;
            output.WriteLine(piece.gameObject.name + ": " + mesh.triangles.Length / 3 + " triangles, " + sea + " sea, " + (mesh.triangles.Length / 3 - sea) + " land");
        }
        TestSphere test = behaviours().OfType<TestSphere>().FirstOrDefault();
        if (test != null) output.WriteLine("TestSphere: " + testSphereVertices + " vertices before, " + test.GetComponent<MeshFilter>().mesh.vertices.Length + " after");
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        output.WriteLine("camera at " + camera.transform.position + ", looking along " + camera.transform.forward);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static holder for the launch panel, the twin of FireManagement: one row per kind of aircraft
/// that the unit carries and one take-off row per prepared aircraft; init must run first.
/// </summary>
public abstract class LaunchManagement
{
    private static Transform allVehicles;
    private static GameObject launchPanel;
    private static GameObject takeOffPanel;

    public static void init()
    {
        allVehicles = GameObject.Find("Templates/Launch").transform;
        launchPanel = GameObject.Find("Canvas/GUI/Launch/Vehicles");
        takeOffPanel = GameObject.Find("Canvas/GUI/Launch/Prepared");
    }

    public static void constructLaunch(DeployedUnit selectedUnit)
    {
        GameController.deleteAllChildren(launchPanel.transform, false);
        GameController.deleteAllChildren(takeOffPanel.transform, false);

        GameObject launchModel = allVehicles.Find("Launch").gameObject;
        int k = 0;
        foreach (Class vehicle in selectedUnit.getClass().getVehicles())
        {
            LaunchBehaviour behaviour = addRow(launchModel, launchPanel, k++, vehicle.getName()).GetComponent<LaunchBehaviour>();
            behaviour.launchedClass = vehicle;
            behaviour.loadout = vehicle.getLoadout();
            behaviour.currentNumber = 1;
        }

        GameObject takeOffModel = allVehicles.Find("TakeOff").gameObject;
        k = 0;
        foreach (DeployedUnit vehicle in selectedUnit.getPrepared())
        {
            addRow(takeOffModel, takeOffPanel, k++, vehicle.getClass().getName()).GetComponent<SingleLaunchBehaviour>().stored = vehicle;
        }
    }

    /// <summary>
    /// A copy of the model, k rows down the panel, showing the name.
    /// </summary>
    private static GameObject addRow(GameObject model, GameObject panel, int k, string name)
    {
        GameObject row = Object.Instantiate(model, panel.transform);
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        row.transform.localPosition = new Vector3(0, -k * row.GetComponent<RectTransform>().rect.height);
        row.transform.Find("Name").GetComponent<Text>().text = name;
        return row;
    }

    /// <summary>
    /// Keeps each row's number within 1 and the stock, and allows + and - within it and Prepare
    /// while the stock holds that number.
    /// </summary>
    public static void updateLaunch(DeployedUnit selectedUnit)
    {
        foreach (Transform child in launchPanel.transform)
        {
            LaunchBehaviour script = child.gameObject.GetComponent<LaunchBehaviour>();
            int n = selectedUnit.getNumberReadyToLaunch(script.launchedClass);
            script.currentNumber = Mathf.Max(Mathf.Min(script.currentNumber, n), 1);
            child.Find("Number/Text").GetComponent<Text>().text = script.currentNumber + "";
            child.Find("Number/-").GetComponent<Button>().interactable = script.currentNumber > 1;
            child.Find("Number/+").GetComponent<Button>().interactable = script.currentNumber < n;
            child.Find("Prepare").GetComponent<Button>().interactable = script.currentNumber <= n;
        }
    }
}

/*
 * A MonoBehaviour whose public methods are hooked to UI buttons and pass each click to a
 * GameController static method that acts on the selected unit. Handlers for rows built in the fire
 * and launch panels first find the row's behaviour component by walking up from the clicked
 * button, then read its missile, class or count. The plus and minus handlers only change a
 * counter. Refreshing and clamping it, and deciding which buttons are interactable, happens
 * elsewhere, for missile rows in FireManagement.updateFire.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIInputs : MonoBehaviour
{
    public void buttonClickEMCON()
    {
        // With no unit selected the click does nothing.
        DeployedUnit selectedUnit = GameController.getInfoSelectedUnit();
        if (selectedUnit != null)
        {
            // Leaving EMCON off is always allowed; when it is on, it is only switched if missile
            // control can be turned off safely, and otherwise the pop-up is shown and the state
            // stays as it was.
            if (!selectedUnit.isEMCON() || selectedUnit.canSafelyTurnOffMissileControl())
            {
                GameController.switchEMCONSelectedUnit();
            }
            else
            {
                GameController.showPopUp();
            }
        }
    }

    public void buttonClickDisplayRadar()
    {
        GameController.switchDisplayRadarSelectedUnit();
    }

    public void buttonClickStop()
    {
        GameController.stopSelectedUnit();
    }

    public void buttonClickOneThird()
    {
        // The second argument goes 0, 1, 2, 3 across the four speed buttons, with fractions 0.33,
        // 0.66, 0.8 and 1.
        GameController.setTargetSpeedSelectedUnit(0.33f, 0);
    }

    public void buttonClickTwoThird()
    {
        GameController.setTargetSpeedSelectedUnit(0.66f, 1);
    }

    public void buttonClickFull()
    {
        GameController.setTargetSpeedSelectedUnit(4f / 5f, 2);
    }
 
    public void buttonClickFlank()
    {
        GameController.setTargetSpeedSelectedUnit(1f, 3);
    }

    public void buttonClick1(Button button)
    {
        // Salvo buttons sit in the row's "Numbers" child, so the row that holds SAMBehaviour is
        // two levels up.
        SAMBehaviour behaviour = button.transform.parent.parent.gameObject.GetComponent<SAMBehaviour>();
        GameController.setAntimissileSalvoSelectedUnit(behaviour.missile, 1);
    }

    public void buttonClick2(Button button)
    {
        SAMBehaviour behaviour = button.transform.parent.parent.gameObject.GetComponent<SAMBehaviour>();
        GameController.setAntimissileSalvoSelectedUnit(behaviour.missile, 2);
    }

    public void buttonClick3(Button button)
    {
        SAMBehaviour behaviour = button.transform.parent.parent.gameObject.GetComponent<SAMBehaviour>();
        GameController.setAntimissileSalvoSelectedUnit(behaviour.missile, 3);
    }

    public void buttonClick4(Button button)
    {
        SAMBehaviour behaviour = button.transform.parent.parent.gameObject.GetComponent<SAMBehaviour>();
        GameController.setAntimissileSalvoSelectedUnit(behaviour.missile, 4);
    }

    public void showMissileRange(MissileStrikeBehaviour behaviour)
    {
        // The range shown is the missile's optimal range, cleared again by unshowMissileRange.
        GameController.showRangeSelected(behaviour.missile.getOptimalRange());
    }

    public void unshowMissileRange()
    {
        GameController.unshowRangeSelected();
    }

    public void buttonClickMinus(Button button)
    {
        // updateFire turns this button off when currentNumber is 1 or less; the guard keeps the
        // count from dropping below 1 between refreshes.
        if (!button.interactable)
            return;

        // Minus and plus sit under the row's "Number" child, hence two parents up.
        MissileStrikeBehaviour script = button.transform.parent.parent.gameObject.GetComponent<MissileStrikeBehaviour>();
        script.currentNumber--;
    }

    public void buttonClickPlus(Button button)
    {
        if (!button.interactable)
            return;

        MissileStrikeBehaviour script = button.transform.parent.parent.gameObject.GetComponent<MissileStrikeBehaviour>();
        script.currentNumber++;
    }

    public void buttonClickFire(Button button)
    {
        if (!button.interactable)
            return;

        // FireButton is a direct child of the row, so one parent up; the count fired is the one
        // updateFire last clamped to the ready number.
        MissileStrikeBehaviour script = button.transform.parent.gameObject.GetComponent<MissileStrikeBehaviour>();
        GameController.fireMissilesSelectedUnit(script.missile, script.currentNumber);
    }

    public void buttonClickMinusLaunch(Button button)
    {
        if (!button.interactable)
            return;

        // Launch rows use the same layout as strike rows, with the counter two levels above the
        // button.
        LaunchBehaviour script = button.transform.parent.parent.gameObject.GetComponent<LaunchBehaviour>();
        script.currentNumber--;
    }

    public void buttonClickPlusLaunch(Button button)
    {
        if (!button.interactable)
            return;

        LaunchBehaviour script = button.transform.parent.parent.gameObject.GetComponent<LaunchBehaviour>();
        script.currentNumber++;
    }

    public void buttonClickPrepare(Button button)
    {
        if (!button.interactable)
            return;

        LaunchBehaviour script = button.transform.parent.gameObject.GetComponent<LaunchBehaviour>();
        // The prepare button is a direct child of its launch row.
        GameController.prepareSelectedUnit(script.launchedClass, script.currentNumber, script.loadout);
    }

    public void buttonClickTakeOff(Button button)
    {
        if (!button.interactable)
            return;

        SingleLaunchBehaviour script = button.transform.parent.gameObject.GetComponent<SingleLaunchBehaviour>();
        GameController.takeOffSelectedUnit(script.stored);
    }

    public void showVehicleRange(LaunchBehaviour behaviour)
    {
        GameController.showRangeSelected(behaviour.launchedClass.getOptimalRange());
    }

    public void unshowVehicleRange()
    {
        GameController.unshowRangeSelected();
    }

    public void buttonLand()
    {
        GameController.landSelectedUnit();
    }

}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static holder for the three fire panels (SAM, Strike, CIWS); init must run before constructFire
/// or updateFire, which index panelsAndButtons without a null check.
/// </summary>
public abstract class FireManagement
{
    private static Transform allMissiles;

    // les 3
    // avec la panel et le bouton associé
    private static List<Tuple<GameObject, GameObject>> panelsAndButtons;


    public static void init()
    {
        allMissiles = GameObject.Find("Templates/Fire").transform;
        // The order SAM, Strike, CIWS is fixed: constructFire and updateFire address the entries
        // as 0, 1 and 2.
        panelsAndButtons = new List<Tuple<GameObject, GameObject>>
        {
            getPanel("SAM"),
            getPanel("Strike"),
            getPanel("CIWS")
        };
    }

    private static Tuple<GameObject, GameObject> getPanel(string name)
    {
        // The first item is the content panel and the second is its tab button; GameObject.Find
        // returns null for a missing or inactive object, so both must be active when init runs.
        return new Tuple<GameObject, GameObject>(GameObject.Find("Canvas/GUI/Fire/" + name), GameObject.Find("Canvas/GUI/Fire/Tabs/" + name));
    }

    /// <summary>
    /// Rebuilds all three panels for the unit; a tab button is shown only when its list yields at
    /// least one row.
    /// </summary>
    public static void constructFire(DeployedUnit selectedUnit)
    {
        // on supprime toutes les instances déjà crées (2 tapotés consécutivement, une seule frame entre)
        foreach (Tuple<GameObject, GameObject> tuple in panelsAndButtons)
        {
            // Clears rows left from an earlier call, so two quick selections do not stack
            // duplicate rows.
            GameController.deleteAllChildren(tuple._1.transform, false);
            tuple._2.SetActive(false);
        }

        // construction de la panel de SAM
        GameObject SAMModel = allMissiles.transform.Find("SAM").gameObject;
        int k = 0;
        // Rows are stacked downward one row height apart, so with a row height of 40 the third SAM
        // (k = 2) sits at y = -80.
        foreach (Class missile in selectedUnit.getClass().getMissileAutoDef())
        {
            panelsAndButtons[0]._2.SetActive(true);

            // on recrée une instance
            GameObject newSAM = UnityEngine.Object.Instantiate(SAMModel, panelsAndButtons[0]._1.transform);
            // les dimensions sont correctes à la base du Model
            newSAM.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            // il faut le positionner
            newSAM.transform.localPosition = new Vector3(0, -k * newSAM.GetComponent<RectTransform>().rect.height);
            // on rentre les informations de productTo correspondant
            newSAM.transform.Find("Name").GetComponent<Text>().text = missile.getName();
            newSAM.GetComponent<SAMBehaviour>().missile = missile;

            // pour chaque, on met l'état correspondant
            int i = selectedUnit.getAntimissileSalvo(missile);
            // Counts down from the unit's salvo, so only the child at that 1-based position is
            // switched on; a salvo of 3 lights the third button, and a salvo of 0 or above the
            // child count lights none.
            foreach (Transform child in newSAM.transform.Find("Numbers"))
            {
                i--;
                child.gameObject.GetComponent<OnOffButton>().setState(i == 0);
            }

            k++;
        }


        // construction de la panel de MissileStrike
        GameObject missileStrikeModel = allMissiles.transform.Find("Strike").gameObject;
        k = 0;
        foreach (Class missile in selectedUnit.getClass().getMissilesStrike())
        {
            panelsAndButtons[1]._2.SetActive(true);

            // on recrée une instance
            GameObject newMissileStrike = UnityEngine.Object.Instantiate(missileStrikeModel, panelsAndButtons[1]._1.transform);
            // les dimensions sont correctes à la base du Model
            newMissileStrike.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            // il faut le positionner
            newMissileStrike.transform.localPosition = new Vector3(0, -k * newMissileStrike.GetComponent<RectTransform>().rect.height);
            // on rentre les informations de productTo correspondant
            newMissileStrike.transform.Find("Name").GetComponent<Text>().text = missile.getName();
            newMissileStrike.GetComponent<MissileStrikeBehaviour>().missile = missile;
            // nouvelle étape : l'enregistrer dans le scriptBehaviour
            newMissileStrike.GetComponent<MissileStrikeBehaviour>().currentNumber = 1;  // à zéro, pas applicable ici

            k++;
        }


        // la liste des modules
        GameObject CIWSModel = allMissiles.transform.Find("CIWS").gameObject;
        k = 0;
        foreach (Tuple<Module, ModuleData> tuple in selectedUnit.getModules())
        {
            // Only CIWS modules get a row, so k counts those rows alone and leaves no gaps for
            // other module types.
            if (tuple._1 is CIWSModule)
            {
                panelsAndButtons[2]._2.SetActive(true);

                GameObject newCIWS = UnityEngine.Object.Instantiate(CIWSModel, panelsAndButtons[2]._1.transform);
                newCIWS.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                newCIWS.transform.localPosition = new Vector3(0, -k * newCIWS.GetComponent<RectTransform>().rect.height);
                newCIWS.transform.Find("Name").GetComponent<Text>().text = tuple._1.getName();
                // adjoindre toutes les données du dispositif concerné
                newCIWS.GetComponent<CIWSBehaviour>().data = (CIWSModuleData)tuple._2;

                k++;
            }
        }


        // le 2e GUI : 3 cas
        // si aucun antimissile associé -> désactiver
        // s'il ne reste aucun missile capable stratégique -> désactiver
        // s'il n'y a pas de module -> désactiver
        bool atLeastOne = false;
        // Checks whether any hidden tab button still reports itself as on.
        foreach (Tuple<GameObject, GameObject> tuple in panelsAndButtons)
        {
            if (!tuple._2.activeSelf)
            {
                OnOffButton onOffButton = tuple._2.GetComponent<OnOffButton>();
                if (onOffButton.state)
                {
                    atLeastOne = true;
                    break;
                }
            }
        }
        // When that happens, every visible tab is clicked, so the open state moves onto tabs that
        // actually have content.
        if (atLeastOne)
        {
            foreach (Tuple<GameObject, GameObject> tuple in panelsAndButtons)
            {
                if (tuple._2.activeSelf)
                {
                    // cliquer !
                    OnOffButton onOffButton = tuple._2.GetComponent<OnOffButton>();
                    onOffButton.click();
                }
            }
        }
    }

    /// <summary>
    /// Meant to run every frame; only the first active panel, in the order SAM, Strike, CIWS, is
    /// refreshed.
    /// </summary>
    public static void updateFire(DeployedUnit selectedUnit)
    {
        if (panelsAndButtons[0]._1.activeSelf) {
            foreach (Transform child in panelsAndButtons[0]._1.transform)
            {
                SAMBehaviour behaviour = child.gameObject.GetComponent<SAMBehaviour>();
                // frameCount % 30 < 15 shows the indicator for 15 frames and hides it for the next
                // 15, so it blinks while the weapon is firing.
                child.Find("Firing").gameObject.SetActive(selectedUnit.isFiring(behaviour.missile) && Time.frameCount % 30 < 15);
            }
        }
        else if (panelsAndButtons[1]._1.activeSelf)
        {
            foreach (Transform child in panelsAndButtons[1]._1.transform)
            {
                MissileStrikeBehaviour script = child.gameObject.GetComponent<MissileStrikeBehaviour>();

                // réglage de la quantité actuelle
                int n = selectedUnit.getNumberReadyToLaunch(script.missile);
                child.Find("Left/Text").gameObject.GetComponent<Text>().text = "LEFT : " + n;
                
                // maj sliders
                script.max = n;
                // Clamps the chosen count to the range [0, ready]; with 0 ready it drops to 0 and
                // the minus button turns off.
                script.currentNumber = Mathf.Max(Mathf.Min(script.currentNumber, script.max), 0);
                string message = selectedUnit.canFireMessage(script.missile, script.currentNumber, selectedUnit.getTarget());

                // maj du bouton du fire
                child.Find("FireButton").GetComponent<Button>().interactable = message == "";
                child.Find("FireButton").GetComponent<ToolTip>().text = message;
                
                // la valeur ofc
                child.Find("Number/Text").GetComponent<Text>().text = script.currentNumber + "";

                // maj sliders
                child.Find("Number/-").GetComponent<Button>().interactable = script.currentNumber > 1;
                // Plus stops at the ready count and minus at 1, which keeps the buttons' own range
                // within [1, n].
                child.Find("Number/+").GetComponent<Button>().interactable = script.currentNumber < n;
                child.Find("Firing").gameObject.SetActive(selectedUnit.isFiring(script.missile) && Time.frameCount % 30 < 15);
            }
        }
        else if (panelsAndButtons[2]._1.activeSelf)
        {
            foreach (Transform child in panelsAndButtons[2]._1.transform)
            {
                CIWSBehaviour behaviour = child.gameObject.GetComponent<CIWSBehaviour>();
                child.Find("Firing").gameObject.SetActive(behaviour.data.isFiring() && Time.frameCount % 30 < 15);
            }
        }
    }

}

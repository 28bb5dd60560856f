using UnityEngine;

/// <summary>
/// A button that stays on or off, showing its panel, if it names one, while on. Turning it on
/// turns off the OnOffButtons beside it, so one of them at most is on.
/// </summary>
public class OnOffButton : MonoBehaviour
{
    public bool state;
    public GameObject panel;

    void Start()
    {
        setState(state);
    }

    public void setState(bool state)
    {
        this.state = state;
        if (panel != null)
        {
            panel.SetActive(state);
        }
    }

    public void click()
    {
        bool on = !state;
        if (on)
        {
            foreach (Transform sibling in transform.parent)
            {
                OnOffButton other = sibling.GetComponent<OnOffButton>();
                if (other != null)
                {
                    other.setState(false);
                }
            }
        }
        setState(on);
    }
}

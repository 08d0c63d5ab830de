/*
 * Switches the static navigation mode in HCI_Hub between navigation and selection. Only the button
 * for the other mode stays clickable, and the grab button starts disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavSelectorBh : MonoBehaviour {

    public Button navBt, grabBt;

	// Use this for initialization
	void Start () {
        grabBt.interactable = false;
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void ActivateNavigation()
    {
        grabBt.interactable = true;
        navBt.interactable = false;
        HCI_Hub.navStatus = HCI_Hub.NAV_STATUS.NAV;
    }

    public void ActivateInteraction()
    {
        grabBt.interactable = false;
        navBt.interactable = true;
        HCI_Hub.navStatus = HCI_Hub.NAV_STATUS.SELECT;
    }
}

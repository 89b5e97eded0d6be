/*
 * Switches driving input between two modes for the car named by the saved "Carname".
 * SteeringChange disables that car's Rotation component and shows the on-screen controls,
 * ButtonChange does the reverse, and each swaps which tick marker is visible.
 */
using UnityEngine;

public class ControlSwitcher : MonoBehaviour {

    public GameObject Steeringtick;
    public GameObject Buttonstick;

    private Rotation rotation;
    public GameObject controls;

    void Start()
    {
        rotation = GameObject.Find(PlayerPrefs.GetString("Carname")).GetComponent<Rotation>();
    }


    void Update()
    {
    }

    public void SteeringChange()
    {
        rotation.enabled = false;

        controls.SetActive(true);
        Steeringtick.SetActive(false);
        Buttonstick.SetActive(true);
        
    }

    public void ButtonChange()
    {
        rotation.enabled = true;

        controls.SetActive(false);
        Steeringtick.SetActive(true);
        Buttonstick.SetActive(false);
    }
}

/*
 * Runs a car's objective loop. Each frame it casts a ray down from the car, and when the ray lands
 * on a target it freezes the car, hides the controls and runs that target's Drop, Pick or Repair
 * action. Three seconds later ResetAll retires that target and activates the next one, or shows
 * the level-complete message after the last. counter indexes the active target and
 * objectivecounter counts the objectives left; SetTargets sets that count per level and must run
 * before play. A Repair target also fades a Repairing image in, and when ResetAll clears
 * startFading, Update fades it back out.
 */
using UnityEngine;
using UnityEngine.UI;

public class parking : MonoBehaviour
{
    public GameObject[] Targets;
    RaycastHit hit;
    public bool parked;
    public GameObject Controls;
    /// <summary>
    /// Index into Targets of the target the car is driving to; only ResetAll advances it.
    /// </summary>
    int counter;
    GameObject current;
    int[] objectiveperlevel;
    /// <summary>
    /// Objectives still open this level; each reached target takes one off.
    /// </summary>
    int objectivecounter = 0;
    public GameObject Repairing;
    bool startFading;
    bool repairingDone;
    /// <summary>
    /// Gets (0, 0) once the level's objectives are done, otherwise (0, the next target's Tags.Tag);
    /// it must be assigned before any target is reached.
    /// </summary>
    public System.Action<int, int> setinfo;
    public Transform Arrow;
    void OnEnable()
    {
        parked = false;
        repairingDone = false;
    }

    public void SetTargets() {
        // levelnumber must be 0 to 9; for example, level 2 gives 3 objectives.
        objectiveperlevel = new int[10] { 1, 2, 3, 3, 3, 4, 4, 4, 4, 4 };
        objectivecounter = objectiveperlevel [GameController.levelnumber];
        counter = 0;
        startFading = false;
        // Hides the repair overlay whenever GameController raises its GUI-disable event.
        GameObject.Find("Main Camera").GetComponent<GameController>().disableguiEvent += DisableRepairing;
    }

    void Update()
    {
        // During a repair the overlay fades in until ResetAll clears startFading, then fades out
        // until ScreenFaderOut ends the repair.
        if(repairingDone)
        {
            if(startFading) { 
                ScreenFaderIn();
            }
            else
            {
                ScreenFaderOut();
            }
        }
        if (!parked && !GameController.IsGameOver && !GameController.IsGamePaused)
        {
            Arrow.transform.LookAt(Targets[counter].transform);
            for (int i = 0; i < Targets.Length; i++) {
                // Casts 20 units straight down from the car; the collider hit sits on a child of
                // the target, so its parent is compared with the target.
                if (Physics.Raycast (transform.position, -Vector3.up, out hit, 20)) {
                    if (hit.collider.transform.parent != null) {
                        if (hit.collider.transform.parent.gameObject == Targets[i]) {
                            if(!GameController.IsGameOver)
                            { 								
								Debug.Log ("Stats " + hit.collider.transform.parent.tag + "objective" + objectivecounter);
                                if (Targets[i].tag.Contains(hit.collider.transform.parent.tag))
                                {
                                    // Makes the rigidbody kinematic, then brakes and zeroes input
                                    // so the car stays put while the action plays.
                                    StartStop = true;
                                    transform.GetComponent<CarControllerV2>().andHandBrake = true;
                                    Controls.SetActive(false);
                                    transform.GetComponent<CarControllerV2>().motorInput = 0;
                                    CurrentTag(Targets[i]);
                                    // Stops this block from detecting the same target again until
                                    // ResetAll clears it.
                                    parked = true;
                                    Debug.Log("Called");
                                    current = Targets[i];
                                }
                            }
                        }
                    }
                }
            }
        }
        
    }


    /// <summary>
    /// Runs the action for the reached target's tag; each branch takes one objective off and
    /// schedules ResetAll three seconds later.
    /// </summary>
    void CurrentTag(GameObject selectedobject) {
        switch (selectedobject.transform.tag) {
            case "Drop":
				// Drop first shows the two child characters; Pick only sets the existing ones
				// moving.
				selectedobject.transform.GetChild(0).gameObject.SetActive(true);
				selectedobject.transform.GetChild(1).gameObject.SetActive(true);
				selectedobject.transform.GetChild(0).GetComponent<CharacterManager>().ismoving = true;
				selectedobject.transform.GetChild(1).GetComponent<CharacterManager>().ismoving = true;
				GameObject.Find("Pivot").GetComponent<CubeRotate>().SetCameraSlightRight(); 
                transform.GetComponent<Rotation>().Pause(true);


                    objectivecounter--;
                    if (objectivecounter <= 0)
                    {
                        setinfo(0, 0);
                        GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(false);
                    }
                    else
                    {
                        // Reads the next target, so Targets[counter + 1] must exist while
                        // objectives remain.
                        setinfo(0, Targets[counter + 1].GetComponent<Tags>().Tag);
                        GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(true);
                    }
                    Invoke ("ResetAll", 3f);
               
			break;
			
			case "Pick":
				selectedobject.transform.GetChild(0).GetComponent<CharacterManager>().ismoving = true;
				selectedobject.transform.GetChild(1).GetComponent<CharacterManager>().ismoving = true;
				GameObject.Find("Pivot").GetComponent<CubeRotate>().SetCameraSlightRight(); 
                objectivecounter--;
                if (objectivecounter <= 0)
                {
                    setinfo(0, 0);
                    GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(false);
                }
                else
                {
                    setinfo(0, Targets[counter + 1].GetComponent<Tags>().Tag);
                    GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(true);
                }
                transform.GetComponent<Rotation>().Pause(true);
                Invoke("ResetAll", 3f);
			break;

			case "Repair":
                
					objectivecounter--;
					// Makes Update start fading the overlay in; Repair touches no characters.
					repairingDone = true;
					
					if (objectivecounter <= 0) {
                        setinfo(0, 0);
                        GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(false);
                    }else {
                        setinfo(0, Targets[counter + 1].GetComponent<Tags>().Tag);
                        GameObject.Find("Main Camera").GetComponent<GameManager>().Resetallpanels(true);
                    }
                    transform.GetComponent<Rotation>().Pause(true);
                    startFading = true;
                    Invoke("ResetAll", 3f);
			break;	
		}
	}

    /// <summary>
    /// Ends the current action by clearing parked and startFading, then either finishes the level
    /// or moves on to the next target.
    /// </summary>
    void ResetAll()
    {
        GameObject.Find("Pivot").GetComponent<CubeRotate>().SetCameraFlagfront(); 
        parked = false;
        startFading = false;
        // Drops any other pending ResetAll so it runs once per target.
        CancelInvoke("ResetAll");


        // Last target: shows game-over message 1 and unfreezes the car, but leaves the controls
        // hidden and the hand brake on.
        if (counter == Targets.Length - 1)
        {
            if (!GameController.IsGameOver && !GameController.IsGamePaused)
            {
                GameObject.Find("Main Camera").GetComponent<GameController>().GameOverMessage(1);
            }
            Targets[counter].SetActive(false);
            // Repair targets have no character children to reset.
            if (!current.transform.tag.Contains("Repair"))
            {
                current.transform.GetChild(0).GetComponent<CharacterManager>().Setstate();
                current.transform.GetChild(1).GetComponent<CharacterManager>().Setstate();
            }
            if (current.transform.tag.Contains("Drop"))
            {
                current.transform.GetChild(0).gameObject.SetActive(false);
                current.transform.GetChild(1).gameObject.SetActive(false);
            }
            StartStop = false;
        }
        else
        {
            transform.GetComponent<Rotation>().Pause(false);
            Controls.SetActive(true);
            Targets[counter].SetActive(false);
            if (!current.transform.tag.Contains("Repair"))
            {
                current.transform.GetChild(0).GetComponent<CharacterManager>().Setstate();
                current.transform.GetChild(1).GetComponent<CharacterManager>().Setstate();
            }
            if (current.transform.tag.Contains("Drop"))
            {
                current.transform.GetChild(0).gameObject.SetActive(false);
                current.transform.GetChild(1).gameObject.SetActive(false);
            }
            counter++;

            // Activating the next target lets the arrow and the raycast follow it.
            Targets[counter].SetActive(true);

            StartStop = false;
            transform.GetComponent<CarControllerV2>().andHandBrake = false ;
        }
    }

    void ScreenFaderIn()
    {
        Repairing.SetActive(true);
        Color imageColor = Repairing.GetComponent<Image>().color;
        // Lerp by deltaTime*7 moves alpha toward 1 step by step; at 60 fps each frame closes about
        // 12% of the gap that is left.
        imageColor.a = Mathf.Lerp(imageColor.a, 1, Time.deltaTime * 7);
        Repairing.GetComponent<Image>().color = imageColor;
    }

    void ScreenFaderOut()
    {
        // Fade image out
        Color imageColor = Repairing.GetComponent<Image>().color;
        imageColor.a = Mathf.Lerp(imageColor.a, 0, Time.deltaTime * 7);
        Repairing.GetComponent<Image>().color = imageColor;

        // If image is completely faded, go out
        if (imageColor.a < 0.1f)
        {
            repairingDone = false;
            Repairing.SetActive(false);
        }
    }

    /// <summary>
    /// Stops any repair fade at once and hides the overlay.
    /// </summary>
    void DisableRepairing()
    {
        Repairing.SetActive(false);
        repairingDone = false;
    }
    /// <summary>
    /// Write-only: true makes the rigidbody kinematic so physics no longer moves the car; false
    /// hands it back.
    /// </summary>
    public bool StartStop
    {
        set
        {
			GetComponent<Rigidbody> ().isKinematic = value;
		}
              
	} 

   
}

/*
 * Shows the objective hint panels during a level. Sethelp loads the current level's objective
 * sprites from Resources, and the car's parking component raises setinfo with completed and next
 * indices, which CreateHelp turns into sprites. Resetallpanels restores the panels' starting
 * layout, then plays a punch-scale chain that may move the completed panel up, reveal the next one
 * and hide both after three seconds. Game over hides both panels through GameController's event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    private string selectedcarName;

    Dictionary<string, Sprite[]> Objectives ;
   
    public GameObject completedObjective;
    public GameObject NextObjective;

    private int  levelNumber;
    private Sprite[] objectives;

    private Vector3 completeobjectposition;
    private Vector3 completeobjectScale;

    private Vector3 nextobjectposition;
    private Vector3 nextobjectScale;

    public AudioClip Click;

	// Use this for initialization
	void Start () {

        selectedcarName = PlayerPrefs.GetString("Carname");

        // The starting positions and scales are cached so each Resetallpanels run begins from the
        // same layout after MoveUp has shifted the completed panel.
        completeobjectposition = completedObjective.GetComponent<RectTransform>().position;
        nextobjectposition = NextObjective.GetComponent<RectTransform>().position;

        completeobjectScale = completedObjective.transform.localScale;
        nextobjectScale = NextObjective.transform.localScale;

        GameObject.Find(selectedcarName).GetComponent<parking>().setinfo += CreateHelp;
        GameObject.Find("Main Camera").GetComponent<GameController>().disableguiEvent += DisableObjectives;
	}

    public void Sethelp()
    {
        // Folders are numbered from 1, so levelnumber 0 loads "2D pngs/Objectives/1". Each call
        // replaces the dictionary with a fresh one.
        objectives = Resources.LoadAll<Sprite>("2D pngs/Objectives/" + (GameController.levelnumber + 1));

        Objectives = new Dictionary<string, Sprite[]>();

        // levelNumber is never assigned, so the key is always "Level0", and CreateHelp reads the
        // same key.
        Objectives.Add("Level" + levelNumber, objectives);
    }

    private void CreateHelp(int completed,int next)
    {
        // completed and next index into the loaded sprites, so both must be below the number of
        // sprites in the level's folder.
        Sprite[] temp = Objectives["Level" + levelNumber];

        completedObjective.GetComponent<Image>().sprite = temp[completed];
        NextObjective.GetComponent<Image>().sprite = temp[next];
    }

    private void DisableObjectives()
    {
        completedObjective.SetActive(false);
        NextObjective.SetActive(false);
    }

    private void Update()
    {
    }

    public void Resetallpanels(bool hasobjective)
    {
        completedObjective.GetComponent<RectTransform>().position = completeobjectposition;
        NextObjective.GetComponent<RectTransform>().position = nextobjectposition;

        completedObjective.transform.localScale = completeobjectScale;
        NextObjective.transform.localScale = nextobjectScale;

        // With an objective the chain runs scale, MoveUp, PlayNext and then a second scale on the
        // next panel. Without one, only the completed panel scales and then hides.
        if (hasobjective)
        {
            StartAnimation(completedObjective, false);
        }
        else
        {
            StartAnimation(completedObjective, true);
        }
    }

    public void StartAnimation(GameObject panel,bool Moveup)
    {
        audio.PlayOneShot(Click);

        if (panel.activeSelf == false)
        {
            panel.SetActive(true);
        }

        if (Moveup == false)
        {
            LeanTween.scale(panel, new Vector3(0.8f, 0.8f, 0f), 0.5f).setEase(LeanTweenType.punch).setOnComplete(MoveUp);
        }

        else
        {
            LeanTween.scale(panel,new Vector3(0.8f,0.8f,0f), 0.5f).setEase(LeanTweenType.punch);
            // Both this call and the one in MoveUp schedule Disappear, which hides both panels.
            Invoke("Disappear", 3.0f);
        }
    }

    void MoveUp()
    {
       LeanTween.move(completedObjective.GetComponent<RectTransform>(),new Vector3(0f,110f,0f), 0.5f).setOnComplete(PlayNext);
       Invoke("Disappear", 3.0f);
    }

    void PlayNext()
    {
        if (NextObjective.activeSelf == false)
        {
            NextObjective.SetActive(true);
        }

        StartAnimation(NextObjective,true);
    }

    void Disappear()
    {
        NextObjective.SetActive(false);
        completedObjective.SetActive(false);
    }
   
}

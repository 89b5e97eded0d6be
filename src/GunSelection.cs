/*
 * Runs the vehicle selection screen. Left and right buttons step Currentindex through Guns, swap
 * the shown spec panel, update the price and save "Carname" as "Bus" plus the one-based index.
 * Update eases the camera toward the current model and shows the lock and buy button from the
 * saved "Car<index>" flag. Buying charges the saved "Score" for the index held in temp.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class GunSelection : MonoBehaviour {

    public Text CashyouHave;

    public GameObject Locked;
    public GameObject buyButton;

    public GameObject[] Guns;
    public GameObject[] Specs;

    int Currentindex;
	bool IscurrentGunLocked;


    int Totalscore;

    int[] gunPoints;

    int temp;

    float size;

    public AudioClip buttonClick;

    private int activeObjectIdx;

    public Text CarPrice;

    public GameObject UpgradeButton;
    public GameObject UpgradePanal;

    public Text Totalcash;


    public GameObject[] BodyRenders;

        public float cameraDistance = 15;
    bool selectScreen = true;
   
    public Vector3 cameraOffset = new Vector3(0, 1, 0);
   

    void Start()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            AdsTest.ShowAlertAd();
        }

      

        Time.timeScale = 1;
        // Totalscore is a fixed 40000 here, not the saved score, and CheckLocked compares prices
        // against it. gunPoints holds one price per model, by index.
        Totalscore = 40000;
        gunPoints = new int[] { 0, 20000,7000 };
        SetActiveObject(BodyRenders[Currentindex]);
        IscurrentGunLocked = false;
        Currentindex = 0;
        CarPrice.text = gunPoints[Currentindex].ToString();
        // temp is still 0 at this point, so this marks "Car0" as owned on every start.
        PlayerPrefs.SetInt("Car" + temp, 1);
        PlayerPrefs.SetInt("Gun Pass", 0);
        PlayerPrefs.SetString("Carname", "Bus" + (Currentindex+1));

        CashyouHave.text = PlayerPrefs.GetInt("Score").ToString();

    }

    void Update()
    {

        // Lerp with Time.deltaTime * 5 closes roughly that share of the gap each frame. The target
        // sits size units back along the camera's forward axis, plus cameraOffset.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, Guns[Currentindex].transform.position - Camera.main.transform.forward * size + cameraOffset, Time.deltaTime * 5);
    // A saved value of 1 for "Car" plus the index means owned: the lock hides and the buy button
    // is disabled.
    if( PlayerPrefs.GetInt("Car" + Currentindex)==1)
	{
		Locked.SetActive(false);
        buyButton.GetComponent<Button>().interactable = false;
	}
	else
	{
		IscurrentGunLocked=true;
        Locked.SetActive(true);
        buyButton.GetComponent<Button>().interactable = true;
	}
	

        
}

    //Adds one to index of the next gun
    public void RightButtonClicked()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);

        if (Currentindex < Guns.Length - 1)
        {

            Specs[Currentindex].SetActive(false);

            Currentindex++;

            Specs[Currentindex].SetActive(true);

            CarPrice.text = ": " + gunPoints[Currentindex].ToString();

            PlayerPrefs.SetString("Carname", "Bus" + (Currentindex + 1));

            SetActiveObject(BodyRenders[Currentindex]);

            if (Currentindex > 0)
            {
                // temp keeps the last index reached by navigation, and BuyButton passes it to
                // CheckLocked.
                temp = Currentindex;
            }
        }
    }
    //Minusses one to index of next gun
    public void LeftButtonClick()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);

        if (Currentindex > 0)
        {
            Specs[Currentindex].SetActive(false);

            Currentindex--;

            Specs[Currentindex].SetActive(true);
        
            CarPrice.text = ": " + gunPoints[Currentindex].ToString();

            PlayerPrefs.SetString("Carname", "Bus" + (Currentindex + 1));
            SetActiveObject(BodyRenders[Currentindex]);

                temp = Currentindex;
        }
       
    }

    public void SelectButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);

        
        Debug.Log(PlayerPrefs.GetString("Carname"));
        Application.LoadLevel(0);
    }
    public void BackButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);

        StartCoroutine("WaitForBack");
    }

    public void BuyButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);

        CheckLocked(temp);

    }

    public void UpgradepanalShow()
    {
        // Slides the upgrade panel to local y 10; HidePanal moves it back to local y 474.
        iTween.MoveTo(UpgradePanal, iTween.Hash("y", 10, "looptype", iTween.LoopType.none, "islocal", true));
    }

    public void HidePanal()
    {
        iTween.MoveTo(UpgradePanal, iTween.Hash("y", 474, "looptype", iTween.LoopType.none, "islocal", true));
    }

    public void UpgradeCar()
    {
        // Charges 1000 from the saved Score and reloads Totalscore from it, so later purchases
        // compare against the reduced amount.
        if (Totalscore >= 1000)
        {
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score")-1000);
            CashyouHave.text = PlayerPrefs.GetInt("Score").ToString();
            Totalscore = PlayerPrefs.GetInt("Score");
        }
    }

    private void CheckLocked(int current)
    {
         
        // Buying needs Totalscore strictly above the price and is refused for index 0. For
        // example, index 2 at 7000 against 40000 deducts 7000 from the saved Score, marks "Car2"
        // owned and selects "Bus3".
        if (Totalscore > gunPoints[current] && current > 0)
        {
            IscurrentGunLocked = false;
            PlayerPrefs.SetInt("Score", (PlayerPrefs.GetInt("Score") - gunPoints[current]));
            PlayerPrefs.SetInt("Car" + temp, 1);
            PlayerPrefs.SetString("Carname", "Bus" + (temp + 1));
            Debug.Log(PlayerPrefs.GetString("Carname"));
            
        }
        else
        {
            IscurrentGunLocked = true;
        }

    }

    IEnumerator WaitForBack()
    {
        yield return new WaitForSeconds(0.5f);

        Application.LoadLevel(0);
    }

    void SetActiveObject(GameObject go)
    {

        // The magnitude of the renderer's bounds size, its box diagonal, becomes the camera's
        // back-off distance in Update.
        size = go.GetComponent<Renderer>().bounds.size.magnitude;

    }


}

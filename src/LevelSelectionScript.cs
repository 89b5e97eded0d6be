/*
 * Drives the level selection screen. Two pages slide between left, centre and right anchor points,
 * tapping a level stores its index in temp, and Select starts that level only if it is unlocked.
 * The unlocked count comes from the saved "levels" value, and lock overlays cover each level at or
 * above it.
 */
using UnityEngine;
using UnityEngine.UI;



public class LevelSelectionScript : MonoBehaviour {

    int CurrentlevelNumber;

    int unlocklevel;

    [HideInInspector]
    public int temp;

    public GameObject Screen1;
    public GameObject Screen2;

    public GameObject Left;
    public GameObject Right;

    public Transform[] locks;

    public GameObject BackButton;

    public GameObject Loading;

    public GameObject Leftp;
    public GameObject Rightp;
    public GameObject centerp;


    public AudioClip Click;

	// Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AdmobAd.Instance().LoadInterstitialAd(false);
        }

        // A missing or zero "levels" is saved as 1, so the first level is always playable.
        if (PlayerPrefs.GetInt("levels", 0) == 0)
        {
            PlayerPrefs.SetInt("levels", 1);
        }


        unlocklevel = PlayerPrefs.GetInt("levels");

        SetLock();

    }

    public void LeftPosition()
    {
        audio.PlayOneShot(Click);
        // Slides page one to the left anchor and page two to the centre; RightPosition does the
        // reverse.
        LeanTween.move(Screen1.transform.GetComponent<RectTransform>(), Leftp.transform.GetComponent<RectTransform>().anchoredPosition3D, 1f).setEase(LeanTweenType.easeSpring);
        LeanTween.move(Screen2.transform.GetComponent<RectTransform>(), centerp.transform.GetComponent<RectTransform>().anchoredPosition3D, 1f).setEase(LeanTweenType.easeSpring);

        Left.SetActive(false);
        Right.SetActive(true);
       
    }

    public void RightPosition()
    {
        audio.PlayOneShot(Click);
        LeanTween.move(Screen1.transform.GetComponent<RectTransform>(), centerp.transform.GetComponent<RectTransform>().anchoredPosition3D, 1f).setEase(LeanTweenType.easeSpring);
        LeanTween.move(Screen2.transform.GetComponent<RectTransform>(), Rightp.transform.GetComponent<RectTransform>().anchoredPosition3D, 1f).setEase(LeanTweenType.easeSpring);

        Right.SetActive(false);
        Left.SetActive(true);
    }

    public void CheckLevelIslocked(int t)
    {
        audio.PlayOneShot(Click);
        temp = t;

        Debug.Log(temp);

    }

	public void Select()
    {
        audio.PlayOneShot(Click);

        // Only indices below unlocklevel start, so with "levels" at 3, levels 0 to 2 load.
        // GameController reads "currentlevel" on wake, and scene 2 is loaded through Fader.
        if (temp < unlocklevel)
        {
            PlayerPrefs.SetInt("currentlevel", temp);
            PlayerPrefs.SetInt("level", temp + 2);
            PlayerPrefs.Save();
            Loading.SetActive(true);
            Fader.Instance.FadeIn(1f).Pause(1f).LoadLevel(2).FadeOut(2f);
        }

        else
        {
           
        }
	}

    public void Back()
    {
        audio.PlayOneShot(Click);
        Fader.Instance.FadeIn(1f).Pause(1f).LoadLevel(0).FadeOut(2f);
    }

    public void SetLock()
    {
        // Starts at unlocklevel: for example, 3 with 10 locks activates locks 3 to 9, and lower
        // locks stay as set in the scene.
        for (int i = unlocklevel; i < locks.Length; i++)
        {
            locks[i].gameObject.SetActive(true);
        }
    }


}

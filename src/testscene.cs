/*
 * Draws three test buttons that show or load ads through AdmobAd and AdsTest.
 */
using UnityEngine;

public class testscene : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Buttons are 100-pixel squares stacked at y 50, 150 and 250 from the top-left.
        if(GUI.Button(new Rect(50, 50, 100, 100), "Banner Ad"))
        {
            // Loads and shows a banner in one press, then also asks for an interstitial.
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.BottomLeft);
            AdmobAd.Instance().ShowBannerAd();
            AdmobAd.Instance().ShowInterstitialAd();

        }
        if (GUI.Button(new Rect(50, 150, 100, 100), "Instertitial Ad"))
        {
            AdmobAd.Instance().LoadInterstitialAd(false);
        }

        if (GUI.Button(new Rect(50, 250, 100, 100), "Leatbold Ad"))
        {            
            AdsTest.ShowLeadboltIntertestial();

        }
    }
}

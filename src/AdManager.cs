/*
 * Singleton that drives ads through AdManagerHelper. It requests an interstitial at Start, shows
 * and hides a native banner ad, shows interstitials after a short delay and forwards
 * rewarded-video calls. The helper always receives the iOS and Android unit IDs together, and the
 * ready flags are public fields that this class only reads. In scenes after build index 0 it also
 * collects the cross-promo objects from MenuHandlerGameplay, so they can be shown or hidden as a
 * group.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class AdManager : ALRORIOSingleton<AdManager>
{
    public AdManagerHelper amh;

    [Header("Ad Manager Setup")]
    #region AdmobUnityAds Setup
    public string androidBannerUnitId;
    public string iosBannerUnitId;
    public string androidInterstitialUnitId;
    public string iosInterstitialUnitId;
    public string androidNativeUnitId;
    public string iosNativeUnitId;
    public string androidRewardedId;
    public string iosRewardedId;
    #endregion
    #region Ad Ready Flags
    public bool isInterstitialReady;
    public bool isNativeReady;
    public bool isRewardedReady;
    #endregion

    private float realUsedDpi;

    public bool bannerShown;
    //Banner Model Stuff
    public int nativeDpWidth = 280;
    public int nativeDpHeight = 100;

    public List<JSON_CrossPromo> jcpl = new List<JSON_CrossPromo>();

    // Use this for initialization
    void Start()
    {
        InitAds();

        // Build index 0 is skipped, so jcpl stays empty in that scene and ToggleCrossPromoNative
        // does nothing there.
        if (SceneManager.GetActiveScene().buildIndex > 0)
        {
            foreach (JSON_CrossPromo jcp in MenuHandlerGameplay.Instance.CrossPromos)
                jcpl.Add(jcp);
        }

        isNativeReady = false;
    }

    public void ToggleCrossPromoNative(bool state)
    {
        if (SceneManager.GetActiveScene().buildIndex > 0)
        {
            foreach (JSON_CrossPromo jcp in jcpl)
                jcp.gameObject.SetActive(state);
        }
    }

    void InitAds()
    {
        amh.RequestInterstitial(iosInterstitialUnitId, androidInterstitialUnitId);
    }

    public void DisplayBanner()
    {
        // Because of bannerShown, repeated calls request only one native ad until HideBanner
        // destroys it and clears the flag.
        if (!bannerShown)
        {
            amh.RequestNativeExpressAdView(
                    iosNativeUnitId,
                    androidNativeUnitId,
                     nativeDpWidth,
                     nativeDpHeight);

            bannerShown = true;
        }
    }

    public void HideBanner()
    {
        if (bannerShown)
        {
            amh.DestroyNative();
            bannerShown = false;
        }
    }

    public void DisplayInterstitial()
    {
        StartCoroutine(ShowInterstitial());
    }

    IEnumerator ShowInterstitial()
    {
        // The ready flag is checked after the 0.1 s wait, so the value used is the one at that
        // moment, not at the time of the call.
        yield return new WaitForSeconds(.1f);

        if (isInterstitialReady)
        {
            amh.ShowInterstitial();
        }
    }

    public void RequestRewardedVideo()
    {
       amh.RequestRewardBasedVideo(iosRewardedId, androidRewardedId);
    }

    public void ShowRewardedVideo()
    {
        amh.ShowRewardBasedVideo();
    }
}

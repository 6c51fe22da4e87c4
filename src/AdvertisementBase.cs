using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AdvertisementBase
{
    public bool initialized;
    public event Action<bool> OnRecivedInterstitialAdComplete;
    public virtual bool IsInterstitialavailable() => throw new System.NotImplementedException();
    public virtual void GetOfferWallPoints() => throw new System.NotImplementedException();
    public virtual void OnDestroy() => throw new System.NotImplementedException();
    public virtual void LoadInterstitialAd(bool toggleImmediatelyShow) => throw new System.NotImplementedException();
    public virtual void ShowInterstitialAd() => throw new System.NotImplementedException();
    public virtual void LoadMoreAppsAd(bool toggleImmediatelyShow) => throw new System.NotImplementedException();
    public virtual void ShowMoreAppsAd() => throw new System.NotImplementedException();
    public virtual void LoadOfferwall(bool toggleImmediatelyShow) => throw new System.NotImplementedException();
    public virtual void ShowOfferwall() => throw new System.NotImplementedException();
    public virtual void LoadVideo(bool toggleImmediatelyShow) => throw new System.NotImplementedException();
    public virtual void ShowVideo() => throw new System.NotImplementedException();
    protected void OnInterstitialDissmissed() => throw new System.NotImplementedException();
    protected void OnRecivedInterstitialCompleted(bool success) => throw new System.NotImplementedException();
    protected void OnRecivedAdMoreAppsCompleted(bool success) => throw new System.NotImplementedException();
}

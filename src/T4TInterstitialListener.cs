/*
 * Relays interstitial notifications from the ITapForTapInterstitial callbacks: each one is logged
 * and then passed to its event if any handler is attached. Load success and load failure both
 * arrive through OnInterstitialLoadComplete, as true from OnReceive and as false from OnFail.
 */
using UnityEngine;


public class T4TInterstitialListener : ITapForTapInterstitial
{
    /// <summary>
    /// Subscribers learn here whether a load succeeded; the failure reason string is only logged
    /// and is not passed on to them.
    /// </summary>
    public event System.Action<bool> OnInterstitialLoadComplete;

    public event System.Action OnAdShowed;

    public event System.Action OnAdTapped;

    public event System.Action OnAdDismissed;

    public void OnReceive()
    {
        Debug.Log("======== tap 4 tap interstitial recived =======");

        if (OnInterstitialLoadComplete != null)
        {
            OnInterstitialLoadComplete(true);
        }
    }

    public void OnShow()
    {
        Debug.Log("======== tap 4 tap interstitial showed =======");

        if (OnAdShowed != null)
        {
            OnAdShowed();
        }
    }

    public void OnTap()
    {
        Debug.Log("======== tap 4 tap interstitial taped =======");

        if (OnAdTapped != null)
        {
            OnAdTapped();
        }
    }

    public void OnDismiss()
    {
        Debug.Log("======== tap 4 tap interstitial dismissed =======");

        if (OnAdDismissed != null)
        {
            OnAdDismissed();
        }
    }

    public void OnFail(string reason)
    {

        Debug.Log("======== tap 4 tap interstitial failed ======= " + reason);

        if (OnInterstitialLoadComplete != null)
        {
            OnInterstitialLoadComplete(false);
        }
    }
}

/*
 * Receives app wall notifications through the ITapForTapAppWall methods, logs each one, and
 * forwards it to an optional C# event. Both load outcomes share one event: OnReceive raises it
 * with true and OnFail raises it with false.
 */
using UnityEngine;

public class T4TAppWallListener : ITapForTapAppWall {

    /// <summary>
    /// Subscribers get true when the wall loads and false when it fails; every raise is skipped
    /// when no handler is attached.
    /// </summary>
    public event System.Action<bool> OnAppWallLoadComplete;

    public event System.Action OnAdShowed;

    public event System.Action OnAdTapped;

    public event System.Action OnAdDismissed;

    public void OnReceive()
    {
        Debug.Log("======== tap 4 tap app wall recived =======");

        if (OnAppWallLoadComplete != null)
        {
            OnAppWallLoadComplete(true);
        }
    }

    public void OnShow()
    {
        Debug.Log("======== tap 4 tap app wall showed =======");

        if (OnAdShowed != null)
        {
            OnAdShowed();
        }
    }

    public void OnTap()
    {
        Debug.Log("======== tap 4 tap app wall taped =======");

        if (OnAdTapped != null)
        {
            OnAdTapped();
        }
    }

    public void OnDismiss()
    {
        Debug.Log("======== tap 4 tap app wall dismissed =======");

        if (OnAdDismissed != null)
        {
            OnAdDismissed();
        }
    }

    public void OnFail(string reason)
    {

        Debug.Log("======== tap 4 tap interstitial failed ======= " + reason);

        if (OnAppWallLoadComplete != null)
        {
            OnAppWallLoadComplete(false);
        }
    }
}

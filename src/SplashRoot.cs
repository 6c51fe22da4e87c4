/*
 * Relays OnAnimationIn and OnAnimationOut calls to subscribers of the matching events; with no
 * subscribers the calls do nothing.
 */
using UnityEngine;

public class SplashRoot : MonoBehaviour
{
    public delegate void animationStageHandler();
    public event animationStageHandler OnAnimationInEvent;
    public event animationStageHandler OnAnimationOutEvent;
    public void OnAnimationIn()
    {
        if (OnAnimationInEvent != null)
        {
            OnAnimationInEvent();
        }
    }

    public void OnAnimationOut()
    {
        if (OnAnimationOutEvent != null)
        {
            OnAnimationOutEvent();
        }
    }
}

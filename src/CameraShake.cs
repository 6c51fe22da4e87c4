using UnityEngine;

/// <summary>
/// Shakes its own transform: for shakeCount frames the local position is moved by up to amplitude
/// in x and y around where it stood when Shake was called, then put back on the next frame.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public int shakeCount;
    public float amplitude;

    private int _shakesLeft;
    private bool _shaking;
    private Vector3 _originalPosition;

    /// <summary>
    /// A Shake during a running shake starts the count again but keeps the first resting position.
    /// </summary>
    public void Shake()
    {
        if (!_shaking)
        {
            _originalPosition = transform.localPosition;
            _shaking = true;
        }
        _shakesLeft = shakeCount;
    }

    void LateUpdate()
    {
        if (!_shaking)
        {
            return;
        }
        if (_shakesLeft > 0)
        {
            _shakesLeft--;
            transform.localPosition = _originalPosition + new Vector3(
                Random.Range(-amplitude, amplitude),
                Random.Range(-amplitude, amplitude),
                0);
        }
        else
        {
            transform.localPosition = _originalPosition;
            _shaking = false;
        }
    }
}

/*
 * Moves a player marker and a camera along one Bezier path, built in Awake from the child
 * LeanTweenPath's points. PlayerMove and CameraMove tween a path fraction from one value to
 * another and reposition the stored transform on each update. CameraMovefromAnyPos tweens a plain
 * y value instead. The target transform and the background control are kept in fields, so a newer
 * call redirects the updates of a tween that is still running. Each move returns its duration so
 * callers can wait for it to finish.
 */
using UnityEngine;

public class PhotoPath : MonoBehaviour {
    public static PhotoPath _instance;

    LeanTweenPath tweenPath;

    UITexture _playerPicture;
    LTBezierPath _path;

    private Transform _playerSelf;
    private Transform _camera;

    BackGroundControl _backGroundControl;


    private float _moveSpeed = 0.004f;

    void Awake() 
    {
        // Whichever PhotoPath wakes last becomes the static _instance.
        _instance = this;
        tweenPath = gameObject.GetComponentInChildren<LeanTweenPath>();
        _path = new LTBezierPath(tweenPath.vec3);
    }

    #region player

    public LTBezierPath GetPath()
	{
		if(_path != null)
		{
			return _path;
		}
		else
		{
			return new LTBezierPath(tweenPath.vec3);
		}
	}

    public float PlayerMove(Transform tran, float _prePercent, float _curPercent)
    {
		_playerSelf = tran;

        var _distance = Mathf.Abs(_curPercent - _prePercent);

        // Speed is 0.004 of the path per second: moving from 0.2 to 0.3 takes 0.1 / 0.004 = 25 s,
        // and equal fractions give a duration of zero.
        var _duration = _distance / _moveSpeed;

		LeanTween.value(gameObject, OnPlayerMoveUpdate, _prePercent, _curPercent, _duration);

        return _duration;
    }

    void OnPlayerMoveUpdate(float value)
    {
        SetPlayerPos(_playerSelf, value);
    }

    public void SetPlayerPos(Transform tran, float _per)
    {
		tran.position = _path.point(_per);
		// Keeps the path point's x and y but flattens the local z to 0.
		tran.localPosition = new Vector3(tran.localPosition.x, tran.localPosition.y, 0);
    }
    #endregion

    #region BackGround
    public float CameraMove(Transform tran, float _prePercent, float _curPercent, BackGroundControl _control)
    {
        _camera = tran;
        _backGroundControl = _control;

        var _distance = Mathf.Abs(_curPercent - _prePercent);

        var _duration = _distance / _moveSpeed;

        LeanTween.value(gameObject, OnCameraMoveUpdate, _prePercent, _curPercent, _duration);

        return _duration;
    }

    void OnCameraMoveUpdate(float value)
    {
        SetCameraPos(_camera, value);
    }

    private void SetCameraPos(Transform tran, float _per)
    {
        // Called on every tween update, before the camera moves.
        _backGroundControl.CreateBGTexture();

        Vector3 _v = _path.point(_per);

		// x and z come from the camera's local position; only y follows the path point.
		tran.position = new Vector3(tran.localPosition.x , _v.y , tran.localPosition.z);
    }

    public float CameraMovefromAnyPos(Transform tran, Vector3 _currentPos, Vector3 _targetPos, BackGroundControl _control)
    {
        _camera = tran;
        _backGroundControl = _control;

        
		var _distance = Mathf.Abs(_targetPos.y - _currentPos.y);

		// Fixed speed of 6 units per second: moving y from 0 to 30 takes 5 s.
		var _duration = _distance / 6f;

        LeanTween.value(gameObject, OnCameraMovePosUpdate, _currentPos.y, _targetPos.y, _duration);

        return _duration;
    }

    void OnCameraMovePosUpdate(float value)
    {
        SetCameraMovePos(_camera, value);
    }
    
    private void SetCameraMovePos(Transform tran, float _per)
    {
        _backGroundControl.CreateBGTexture();

		tran.position = new Vector3(tran.localPosition.x, _per, tran.localPosition.z);
    }

    #endregion

    public void SetMiddlePos(Transform tran, float _per)
    {
        tran.position = _path.point(_per);
        // Keeps the path point's y but sets the local x and z to 0.
        tran.localPosition = new Vector3(0f, tran.localPosition.y, 0f);
    }
}

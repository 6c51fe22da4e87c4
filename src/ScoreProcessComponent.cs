/*
 * Shows a score progress bar with three star markers. SetStarPos stores the thresholds and places
 * the markers along the bar in proportion. UpdateScoreProcess tweens from the last shown score to
 * the new one, and each tween step calls UpdateScore, which sets the fill and calls
 * UpdateStarCount to light stars and play a sound when the tier changes. Clicking a marker reveals
 * its threshold label through the inherited PlayStarScore animation.
 */
using UnityEngine;

public class ScoreProcessComponent : GameBaseComponent {
    public UISprite    _scoreFilled;               
    public Transform   _starGroupTran;
    public Transform   _oneStarButton;
    public Transform   _twoStarButton;
    public Transform   _threeStarButton;

    public UILabel _oneStarLabel;
    public UILabel _twoStarLabel;
    public UILabel _threeStarLabel;

    public UISprite _oneStar;
    public UISprite _twoStar;
    public UISprite _threeStar;

    /// <summary>
    /// Thresholds stay 0 until SetStarPos runs; with 0 thresholds, any score reaches three stars at
    /// once, so SetStarPos must come first.
    /// </summary>
    private int       _oneStarScore;
    private int       _twoStarScore;
    private int       _threeStarScore;
    private int     _achieveStar;
    private int     _currentStar;
    private int     _currentScore;
    /// <summary>
    /// Points per second of the tween, e.g. a gain of 5000 takes 0.5 seconds.
    /// </summary>
    private float _moveSpeed = 10000;
    protected override void Awake()
    {
        base.Awake();
        _scoreFilled.fillAmount = 0;
        _achieveStar = 0;
        _currentStar = 0;
    }
    protected override void Start()
    {
        base.Start();

        _oneStarLabel.enabled = false;
        _twoStarLabel.enabled = false;
        _threeStarLabel.enabled = false;

        _oneStar.enabled = false;
        _twoStar.enabled = false;
        _threeStar.enabled = false;

        UIEventListener.Get(_oneStarButton.gameObject).onClick += OneStarHandle;
        UIEventListener.Get(_twoStarButton.gameObject).onClick += TwoStarHandle;
        UIEventListener.Get(_threeStarButton.gameObject).onClick += ThreeStarHandle;
    }
	public void SetStarPos(int oneStar, int twoStar, int threeStar)
    {
        if (_scoreFilled == null)
        {
            return;
        }
        {
            _oneStarScore = oneStar;
            _oneStarLabel.text = oneStar.ToString();
            _twoStarScore = twoStar;
            _twoStarLabel.text = twoStar.ToString();
            _threeStarScore = threeStar;
            _threeStarLabel.text = threeStar.ToString();
            _threeStarScore = threeStar;
            // Maps score to bar width, e.g. threeStar 3000 and width 600 give scale 5, placing the
            // one-star marker at x 200, the two-star marker at 400 and the three-star marker at
            // the bar's end, 600.
            float scale = (float)threeStar / (float)_scoreFilled.width;
            _oneStarButton.localPosition = new Vector3(oneStar / scale, _oneStarButton.localPosition.y, _oneStarButton.localPosition.z);
            _twoStarButton.localPosition = new Vector3(twoStar / scale, _twoStarButton.localPosition.y, _twoStarButton.localPosition.z);
            _threeStarButton.localPosition = new Vector3(_scoreFilled.width, _twoStarButton.localPosition.y, _twoStarButton.localPosition.z);
        }
    }

    public void UpdateScoreProcess(int score)
    {
        // Abs lets a falling score tween too. The running tween is cancelled first so two tweens
        // don't both write _currentScore; the new tween starts from the last value written, which
        // may be partway.
        float time = Mathf.Abs((score - _currentScore) / _moveSpeed);
        LeanTween.cancel(_scoreFilled.gameObject); 
        LeanTween.value(_scoreFilled.gameObject, UpdateScore,(float)_currentScore,(float)score, time);
    }
    void UpdateScore(float score)
    {
        // The fill is the fraction of the three-star score, e.g. 1500 of 3000 gives 0.5.
        float x = (float)score / (float)_threeStarScore;
        _scoreFilled.fillAmount = x;
        int _score = (int)score;
        _currentScore = _score;
        UpdateStarCount(_score);
    }
    
    /// <summary>
    /// Checks the highest tier first, so a jump past several thresholds in one step lights all of
    /// them with one sound. Once three stars are reached it stops changing. Below that, a lower
    /// score can switch to fewer stars, and a score under oneStar changes nothing.
    /// </summary>
    void UpdateStarCount(int _score)
    {
        if (_achieveStar >= 3)
        {
            return;
        }
        if (_score >= _threeStarScore)
        {
            _achieveStar = 3;
            if (_currentStar == _achieveStar)
            {
                return;
            }
            _currentStar = _achieveStar;
            AchieveStar(StarStageEnum.ThreeStar);
            return;
        }
        if (_score >= _twoStarScore)
        {
            _achieveStar = 2;
            if (_currentStar == _achieveStar)
            {
                return;
            }
            _currentStar = _achieveStar;
            AchieveStar(StarStageEnum.TwoStar);
            return;
        }
        if (_score >= _oneStarScore)
        {
            _achieveStar = 1;
            if (_currentStar == _achieveStar)
            {
                return;
            }
            _currentStar = _achieveStar;
            AchieveStar(StarStageEnum.OneStar);
            return;
        }
    }
    /// <summary>
    /// Sets all three sprites to match the tier, so TwoStar lights the first two and hides the
    /// third.
    /// </summary>
    void AchieveStar( StarStageEnum _enum)
    {
        if (_enum == StarStageEnum.OneStar)
        {
            _oneStar.enabled = true;
            _twoStar.enabled = false;
            _threeStar.enabled = false;
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("GetStar"));
        }
        if (_enum == StarStageEnum.TwoStar)
        {
            _oneStar.enabled = true;
            _twoStar.enabled = true;
            _threeStar.enabled = false;
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("GetStar"));
        }
        if (_enum == StarStageEnum.ThreeStar)
        {

            _oneStar.enabled = true;
            _twoStar.enabled = true;
            _threeStar.enabled = true;
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("GetStar"));
        }
    }

    /// <summary>
    /// The IsCurving check stops a second click from restarting the label while it is still
    /// animating.
    /// </summary>
    void OneStarHandle(GameObject go)
    {
        if(IsCurving(_oneStarLabel.gameObject))
        {
            return;
        }
        _oneStarLabel.enabled = true;
        CurveInfo curve;
        curve = new CurveInfo();
        curve.tranObj = _oneStarLabel.transform;
        curve.timeObj = 0.1f;
        PlayStarScore(curve);
    }
    void TwoStarHandle(GameObject go)
    {
        if(IsCurving(_twoStarLabel.gameObject))
        {
            return;
        }
        _twoStarLabel.enabled = true;
        CurveInfo curve;
        curve = new CurveInfo();
        curve.tranObj = _twoStarLabel.transform;
        curve.timeObj = 0.1f;
        PlayStarScore(curve);
    }
    void ThreeStarHandle(GameObject go)
    {
        if(IsCurving(_threeStarLabel.gameObject))
        {
            return;
        }
        // Of the three marker handlers, only this one plays a sound.
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("GetStar"));
        _threeStarLabel.enabled = true;
        CurveInfo curve;
        curve = new CurveInfo();
        curve.tranObj = _threeStarLabel.transform;
        curve.timeObj = 0.1f;
        PlayStarScore(curve);
    }
}

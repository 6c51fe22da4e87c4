/*
 * Level-win panel. Awake collects the fireworks spawn points, sorts them from left to right and
 * wires three buttons. Open fills in the level, score and stars, places the buttons by star count,
 * schedules fireworks for two or three stars and animates the new-high-score badge. Through
 * _clickedButton, only the first click on any of the three buttons acts. Next and close then load
 * the UITest scene, and retry reloads the current level.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class WinTipsPanel : GameBasePanel 
{
    public TextMeshProController _scoreLabel;
    public TextMeshProController _levelLabel;    
    public Transform             _nextButton;
    public Transform             _retryButton;
    public Transform             _closeButton;
    public Transform             _newHighScoreGroup;

    public WinStarComponent _starComponent;

    public Transform        _confettiTran;

    private Transform[] _fireworksArray;
    private bool        _clickedButton = false;

    /// <summary>
    /// x of the next button when the retry button is also shown.
    /// </summary>
    private float      _rightX = 125;
    
    protected override void Awake()
    {
        base.Awake();

        // The window sound plays here in Awake, not in Open.
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));

        Transform spawnTran = _transform.FindChild("FireworksSpawnPoint");
        // There are three slots, so FireworksSpawnPoint needs exactly three children: the sort and
        // Fireworks both read every slot.
        _fireworksArray = new Transform[3];

        int i = 0;

        foreach (Transform child in spawnTran)
        {
            _fireworksArray[i] = child;

            i++;
        }

        this.BubbleSort();

        UIEventListener.Get(_nextButton.gameObject).onClick   += NextHandle;
        UIEventListener.Get(_retryButton.gameObject).onClick  += RetryHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick  += CloseHandle;       
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);

        TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;

        // info.id must parse as an int.
        _levelLabel.text      = Language.Get<int>("LevelInfoPanel.Label.LevelGrade", int.Parse(info.id));
        _starComponent.UpdateStars(info.stars);
        _scoreLabel.text      = info.score.ToString();

        // Three stars: the next button is centred at x 0 and retry is hidden. Otherwise next sits
        // at x 125 beside a visible retry button.
        if (info.stars == 3)
        {
            _nextButton.localPosition  = new Vector3(0, _nextButton.localPosition.y, _nextButton.localPosition.z);

            this.WidgetEnable(_retryButton, false);
        }
        else
        {
            _nextButton.localPosition  = new Vector3(_rightX, _nextButton.localPosition.y, _nextButton.localPosition.z);

            this.WidgetEnable(_retryButton, true);
        }

        // Two stars: one volley at 1.6 s with Firework1. Three stars: the 1.6 s volley plays
        // without sound, then a second volley with Firework2 follows at 2.1 s.
        if (info.stars >= 2)
        {
            ScheduledTaskManager.main.WaitFor(1.6f).Then(() =>
            {
                if (info.stars == 2)
                {
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("Firework1"));
                }

                Fireworks();

                return;
            });
        }
        
        if (info.stars >= 3)
        {
            ScheduledTaskManager.main.WaitFor(1.6f + 0.5f).Then(() =>
            {
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Firework2"));

                Fireworks();

                return;
            });
        }

        if (info.isNewHighScore)
        {
            this.WidgetEnable(_newHighScoreGroup, true);

            CurveInfo curveInfo  = new CurveInfo();
                      curveInfo.tranObj  = _newHighScoreGroup;
                      curveInfo.delayObj = 0.5f;
                      curveInfo.timeObj  = 0.3f;
                      curveInfo.curveObj = CurveLibrary.Instance.curve01;

            PlayCurveByScale(curveInfo);
        }
        else
        {
            this.WidgetEnable(_newHighScoreGroup, false);
        }
    }

    void NextHandle(GameObject go)
    {
        if (_clickedButton)
        {
            return;
        }

        // Set before any other work, so later clicks on any of the three buttons are ignored;
        // nothing in this panel clears it.
        _clickedButton = true;

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        string curID = TileGameManager.Instance.currentID;

        string nextID = ConfigContext.Instance.GetNextIDByID(curID);


        TileGameManager.Instance.isNewStart    = true;

        // An empty next id leaves currentID unchanged; isNewStart is set in both cases.
        if (nextID != string.Empty)
        {
            TileGameManager.Instance.currentID     = nextID;
        }

        Loader.LoadScene("UITest");
    }

    void RetryHandle(GameObject go)
    {
        if (_clickedButton)
        {
            return;
        }

        _clickedButton = true;

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        // Retry costs 5 energy. If no refill countdown is running, the current timestamp,
        // truncated to an int, is saved as LastTime, the countdown starts and the same value is
        // sent to the server as energy_time.
        GameManager.Instance().EnergySystem.RemoveEnergy(5);

        if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
        {
            int time = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
            EasySaveManager.SaveInt(time, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
            GameManager.Instance().EnergySystem.CountDownEnergy();

            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("energy_time", time.ToString());

            ConnectionManager.Instance.SentEnergyTimeRequest(dic);
        }
        
        // Clears itemDataList, then reloads the current level by name: id "12" loads "Lv_12".
        TileGameManager.Instance.itemDataList.Clear();

        Loader.LoadScene( "Lv_" + TileGameManager.Instance.currentID );
    }

    void CloseHandle(GameObject go)
    {
        if (_clickedButton)
        {
            return;
        }

        _clickedButton = true;

        if (TileGameManager.Instance.currentID == "120")
        {
            TileGameManager.Instance.isNewStart = true;
        }

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        Loader.LoadScene("UITest");
    }

    //按从左到右的顺序放置喷炮的特效生成
    void BubbleSort()
    {
        // Bubble sort by world x: each pass i moves the largest remaining x to the end, so the
        // inner bound shrinks by one per pass. Afterwards index 0 is the leftmost point.
        for (int i = 0; i < _fireworksArray.Length; i++)
        {
            for (int j = 0; j < _fireworksArray.Length - 1 - i; j++)
            {
                if (_fireworksArray[j].transform.position.x > _fireworksArray[j + 1].transform.position.x)
                {
                    Transform temp = _fireworksArray[j];

                    _fireworksArray[j]     = _fireworksArray[j + 1];
                    _fireworksArray[j + 1] = temp;
                }
            }
        }
    }

    private void Fireworks()
    {
        // moveX is shared by all the scheduled calls. They fire at 0.5, 1.0 and 1.5 s in array
        // order, and each adds 13 after use, so the offsets are -26, -13 and 0 from left to right.
        float moveX = -26;
        int   i = 1;

        foreach (Transform _f in _fireworksArray)
        {            
            ScheduledTaskManager.main.WaitFor(0.5f * i).Then(() =>
            {
                EffectLibrary.GetInstance().firework(_f.position, moveX);
                moveX += 13;

                return;
            });

            i++;
        }
    }

    public override void Close()
    {
        base.Close();
    }
}

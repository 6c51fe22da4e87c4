/*
 * Holds loaded configuration: the level and area lists, score data and wait-time data. The
 * constructor creates both lists and the score object, so these start non-null. The lists have no
 * setters, so callers fill them in place. WaitTime is not set in the constructor and keeps its
 * default until assigned.
 */
using System.Collections.Generic;

public class ConfigProxy
{
    private List<LocalLevelData> _localLevelList;
    private List<AreaData>       _areaData;
    private ScoreData            _scorePoint;
    private TimeData             _waitTime;

    public ConfigProxy()
    {
        _localLevelList = new List<LocalLevelData>();
        _areaData       = new List<AreaData>();
        _scorePoint     = new ScoreData();
    }

    public List<LocalLevelData> localLevelList
    {
        get { return _localLevelList; }
    }

    public List<AreaData> areaData
    {
        get { return _areaData; }
    }

    public ScoreData scorePoint
    {
        get { return _scorePoint; }
        set { _scorePoint = value; }
    }

    public TimeData WaitTime
    {
        get
        {
            return _waitTime;
        }
        set
        {
            _waitTime = value;
        }
    }
}

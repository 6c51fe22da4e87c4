using UnityEngine;

/// <summary>
/// 时间控制模型
/// </summary>
public class TimeData  {
    public float Evilness_lightning;//闪电神话物飞行的延迟时间
    public float Evilness_cake; //蛋糕飞行延迟时间
    public float Evilness_meteor;//陨石飞行延迟时间
    public float Evilness_slingShot; //弹弓飞行延迟时间
    public float Evilness_pan;//平底锅飞行延迟时间
    public float Evilness_bowlingBall;//水晶球飞行延迟时间

    public float Pet_beHit;
}

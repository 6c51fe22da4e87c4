/*
 * Numbered 0 through 19 without gaps; None is 0, the default value.
 */
using UnityEngine;

public enum EvilnessStateEnum
{
	None						=   0,
	VictoryState				=   1,
	TouchedState				=   2,
	EmptyState					=   3,
	Perf2State					=   4,
	MagicState					=   5,
	HitState					=   6,
	/// <summary>
	/// Perf1State is 7 and Perf2State is 4, so the numbers do not follow the digit in each name.
	/// </summary>
	Perf1State					=   7,
	HitBySlingShotState			=   8,
	HitByPanState				=   9,
	HitByCakeState				=   10,
	HitByHitByLightningState	=   11,
	NoWayState					=   12,
	Loose2State					=   13,
	HitByBowlingBallState 		=   14,
	LaughState					=   15,
	Loose1State					=   16,
	HitByMeteorState			=   17,
	SighState					=   18,
	LaughAtHamsterState			=	19,
}

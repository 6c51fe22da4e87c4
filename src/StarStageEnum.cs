/*
 * Star ranks a level score can reach, numbered one to three.
 */
using UnityEngine;

public enum StarStageEnum
{
	OneStar					= 1,
	TwoStar					= 2,
	ThreeStar				= 3,
}

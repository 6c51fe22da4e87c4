/*
 * Values come in bands with gaps: evaluation entries at 1–2, IOSAppleStore entries at 10–11 and
 * AndroidGooglePlay entries at 20–21.
 */
using UnityEngine;

public enum GameConfigEnum
{
	None 						=   0,
	AndroidEvaluation1 			= 	1,
	IOSEvaluation1				= 	2,	
	
	IOSAppleStore1				=	10,
	IOSAppleStore2				= 	11,
	
	AndroidGooglePlay1			= 	20,
	AndroidGooglePlay2			= 	21
}

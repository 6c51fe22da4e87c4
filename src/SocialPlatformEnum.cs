/*
 * Only Facebook besides None, which is 0 and the default value.
 */
using UnityEngine;

public enum SocialPlatformEnum
{
	None						= 0,
	Facebook					= 1,
}

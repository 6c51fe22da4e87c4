/// <summary>
/// The channel the build is for. Nothing sets ConnectionManager's platform, so it keeps the first
/// member and ConnectionManager.InitPlatform builds the iOS platform.
/// </summary>
public enum PlatformNameEnum
{
	IOS						= 0,
	ThreeSixty				= 1,
}

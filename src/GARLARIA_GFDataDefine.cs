/// <summary>
/// Constants shared by the settings code: default setting values, the integers stored for 2D and 3D
/// mode, the allowed quality range, and the PlayerPrefs key names each setting is saved under.
/// </summary>
public class GARLARIA_DefaultValue
{
	public const bool DefaultMode = true;
	public const float DefaultDistanceOfEyes = 0.03f;
	public const float DefaultQuality = 1f;
	public const float DefaultDistanceOfFocus = 100f;
}

public class GARLARIA_PlayerPrefsValue
{
	public const int Mode2D = 0;
	public const int Mode3D = 1;
	public const float Quality_Min = 0.1f;
	public const float Quality_Max = 1f;
}

public class GARLARIA_PlayerPrefsKeys
{
	public const string Mode3D = "GARLARIA_Mode3D";
	public const string DistanceOfEyes = "GARLARIA_DistanceOfEyes";
	public const string Quality = "GARLARIA_Quality";
	public const string DistanceOfFocus = "GARLARIA_DistanceOfFocus";
}

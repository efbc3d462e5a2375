/*
 * Keeps the four stereo settings in memory and mirrors them in PlayerPrefs. InitData overwrites
 * the defaults with any saved values without writing back. Each setter saves only when the value
 * actually changes, with floats compared using a 0.0001 tolerance. Quality is clamped to 0.1 to 1
 * before that comparison.
 */
using UnityEngine;

public class GARLARIA_GlassesFree3DData
{
	public bool Mode3D
	{
		get
		{
			return m_bMode3D;
		}
		set
		{
			// Stored as the int 1 for 3D or 0 for 2D, and saved immediately.
			if (m_bMode3D != value)
			{
				m_bMode3D = value;
				if (m_bMode3D)
				{
					PlayerPrefs.SetInt(GARLARIA_PlayerPrefsKeys.Mode3D, GARLARIA_PlayerPrefsValue.Mode3D);
				}
				else
				{
					PlayerPrefs.SetInt(GARLARIA_PlayerPrefsKeys.Mode3D, GARLARIA_PlayerPrefsValue.Mode2D);
				}
				PlayerPrefs.Save();
			}
		}
	}
	
	public float DistanceOfEyes
	{
		get
		{
			return m_fDistanceOfEyes;
		}
		set
		{
			if (!GARLARIA_Math.IsEqual_Float(m_fDistanceOfEyes, value))
			{
				m_fDistanceOfEyes = value;
				PlayerPrefs.SetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfEyes, m_fDistanceOfEyes);
				PlayerPrefs.Save();
			}
		}
	}
	
	public float DistanceOfFocus
	{
		get
		{
			return m_fDistanceOfFocus;
		}
		set
		{
			if (!GARLARIA_Math.IsEqual_Float(m_fDistanceOfFocus, value))
			{
				m_fDistanceOfFocus = value;
				PlayerPrefs.SetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfFocus, m_fDistanceOfFocus);
				PlayerPrefs.Save();
			}
		}
	}
	
	public float Quality
	{
		get
		{
			return m_fQuality;
		}
		set
		{
			// Clamped before the comparison, so setting 2 stores 1, and nothing is written if 1 is
			// already stored.
			if (value < GARLARIA_PlayerPrefsValue.Quality_Min)
			{
				value = GARLARIA_PlayerPrefsValue.Quality_Min;
			}
			else if (value > GARLARIA_PlayerPrefsValue.Quality_Max)
			{
				value = GARLARIA_PlayerPrefsValue.Quality_Max;
			}
			if (!GARLARIA_Math.IsEqual_Float(m_fQuality, value))
			{
				m_fQuality = value;
				PlayerPrefs.SetFloat(GARLARIA_PlayerPrefsKeys.Quality, m_fQuality);
				PlayerPrefs.Save();
			}
		}
	}
	
	/// <summary>
	/// Defaults used when no key has been saved.
	/// </summary>
	private bool m_bMode3D = GARLARIA_DefaultValue.DefaultMode;
	private float m_fDistanceOfEyes = GARLARIA_DefaultValue.DefaultDistanceOfEyes;
	private float m_fDistanceOfFocus = GARLARIA_DefaultValue.DefaultDistanceOfFocus;
	private float m_fQuality = GARLARIA_DefaultValue.DefaultQuality;

	/// <summary>
	/// Assigns the fields directly, bypassing the setters, so loading triggers no save.
	/// </summary>
	public void InitData()
	{
		if (PlayerPrefs.HasKey(GARLARIA_PlayerPrefsKeys.Mode3D))
		{
			// Only the exact Mode2D value loads as 2D; any other saved int loads as 3D.
			if (PlayerPrefs.GetInt(GARLARIA_PlayerPrefsKeys.Mode3D) == GARLARIA_PlayerPrefsValue.Mode2D)
			{
				m_bMode3D = false;
			}
			else
			{
				m_bMode3D = true;
			}
		}
		
		if (PlayerPrefs.HasKey(GARLARIA_PlayerPrefsKeys.DistanceOfEyes))
		{
			m_fDistanceOfEyes = PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfEyes, GARLARIA_DefaultValue.DefaultDistanceOfEyes);
		}
		
		if (PlayerPrefs.HasKey(GARLARIA_PlayerPrefsKeys.DistanceOfFocus))
		{
			m_fDistanceOfFocus = PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.DistanceOfFocus, GARLARIA_DefaultValue.DefaultDistanceOfFocus);
		}
		
		if (PlayerPrefs.HasKey(GARLARIA_PlayerPrefsKeys.Quality))
		{
			m_fQuality = PlayerPrefs.GetFloat(GARLARIA_PlayerPrefsKeys.Quality, GARLARIA_DefaultValue.DefaultQuality);
		}
	}
}

/*
 * Persists player settings and progress in Unity PlayerPrefs, with one key per value. Every getter
 * seeds a missing key with its default and saves before reading, so a read can also write to disk.
 * Every setter saves right after writing. Per-level values use keys built by appending a number to
 * a prefix, so level 3's stars live under "level3" and index 1's maximum under "maxLevel1".
 */
using UnityEngine;

/// <summary>
/// Base user profile. 
/// </summary>
public class BaseProfile
{

   public int maxLevels = 20;

    /// <summary>
    /// A missing key is created as 1, so this reads true on every launch until something sets it to
    /// false.
    /// </summary>
    public bool isFirstLaunch
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("isFir") == false)
		{
		    PlayerPrefs.SetInt("isFir",1);
		    save();
		}
		return PlayerPrefs.GetInt("isFir") == 1;
	    }
	    set 
	    {
		PlayerPrefs.SetInt("isFir", (value ? 1 : 0));
		save();
	    }
	}
    /// <summary>
    /// A missing key defaults to on (1). Any stored value other than 1 reads as off.
    /// </summary>
    public bool isSound
    {
	get 
	{
	    if (PlayerPrefs.HasKey("isSound") == false)
	    {
		PlayerPrefs.SetInt("isSound", 1);
		save       ();
	    }
	    return PlayerPrefs.GetInt("isSound") == 1;
	}
	set 
	{
	    PlayerPrefs.SetInt("isSound", (value ? 1 : 0));
	    save();
	}
    }
    public bool isMusic
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("isMusic") == false)
		{
		    PlayerPrefs.SetInt("isMusic", 1);
		    save();
		}
		return PlayerPrefs.GetInt("isMusic") == 1;
	    }
	    set 
	    {
		PlayerPrefs.SetInt("isMusic", (value ? 1 : 0));
		save();
	    }
	}
	
	
    public float soundVolume
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("soundVolume") == false)
		{
		    PlayerPrefs.SetFloat("soundVolume", 1.0f);
		    save();
		}
		return PlayerPrefs.GetFloat("soundVolume");
	    }
	    set 
	    {
		PlayerPrefs.SetFloat("soundVolume", value);
		save();
	    }
	}
    public float musicVolume
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("musicVolume") == false)
		{
		    PlayerPrefs.SetFloat("musicVolume", 0.5f);
		    save();
		}
		return PlayerPrefs.GetFloat("musicVolume");
	    }
	    set 
	    {
		PlayerPrefs.SetFloat("musicVolume", value);
		save();
	    }
	}
	/// <summary>
	/// Holds the last nonzero sound volume: Settings stores it before muting and restores it on
	/// unmute. The default 1.0 applies if none was ever saved.
	/// </summary>
	public float soundVolumeOld
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("soundVolumeOld") == false)
		{
		    PlayerPrefs.SetFloat("soundVolumeOld", 1.0f);
		    save();
		}
		return PlayerPrefs.GetFloat("soundVolumeOld");
	    }
	    set 
	    {
		PlayerPrefs.SetFloat("soundVolumeOld", value);
		save();
	    }
	}
    public float musicVolumeOld
	{
	    get 
	    {
		if (PlayerPrefs.HasKey("musicVolumeOld") == false)
		{
		    PlayerPrefs.SetFloat("musicVolumeOld", 0.5f);
		    save();
		}
		return PlayerPrefs.GetFloat("musicVolumeOld");
	    }
	    set 
	    {
		PlayerPrefs.SetFloat("musicVolumeOld", value);
		save();
	    }
	}
	
	
	
    public int score
    {
	get 
	{
	    if (PlayerPrefs.HasKey("score") == false)
	    {
		PlayerPrefs.SetInt("score", 0);
		save();
	    }
		return PlayerPrefs.GetInt("score");
	    }
	    set 
	    {
		PlayerPrefs.SetInt("score", value);
		save();
	    }
	}
    public int gold
    {
	get 
	{
	    if (PlayerPrefs.HasKey("gold") == false)
	    {
		PlayerPrefs.SetInt("gold", 0);
		save();
	    }
		return PlayerPrefs.GetInt("gold");
	    }
	    set 
	    {
		PlayerPrefs.SetInt("gold", value);
		save();
	    }
	}
	
	public int getStars(int id)
    {
	    if (PlayerPrefs.HasKey("level" + id) == false)
		{
	    PlayerPrefs.SetInt("level" + id, 0);
	    save();
	}

	return PlayerPrefs.GetInt("level"+id);
    }
    /// <summary>
    /// Stars only ever increase. With 2 stored, setStars(id, 1) does nothing and setStars(id, 3)
    /// writes 3. getStars runs first, so a missing key is seeded with 0 before the comparison.
    /// </summary>
    public void setStars(int id, int value)
    {
	    if (value > getStars(id))
		{
		
		    PlayerPrefs.SetInt("level"+id, value);
		
		    save();
		}
    }


	/// <summary>
	/// Writes when the key is missing or the new value is at least the stored one. With 4 stored, a
	/// value of 4 rewrites it and a value of 3 leaves it unchanged.
	/// </summary>
	public void setMaxLevel(int i,int value)
    {
		if (PlayerPrefs.HasKey("maxLevel"+i) == false || PlayerPrefs.GetInt("maxLevel"+i) <= value)
		{
		
		    PlayerPrefs.SetInt("maxLevel"+i, value);
		
		    save();
		}
    }
	
    /// <summary>
    /// When nothing is stored, index 0 defaults to 1 and every other index defaults to 0.
    /// </summary>
    public int getMaxLevel(int i)
    {
		if (PlayerPrefs.HasKey("maxLevel" + i) == false)
		{
	   	    PlayerPrefs.SetInt("maxLevel" + i, i == 0 ? 1 : 0);
	    	save();
	    }

	    return PlayerPrefs.GetInt("maxLevel" + i);
    }

    public void save()
    {
	PlayerPrefs.Save();
    }
}

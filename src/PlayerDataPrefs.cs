using UnityEngine;

/// <summary>
/// Writes every stored player data value to disk now.
/// </summary>
public static class PlayerDataPrefs
{
	public static void Save()
	{
		PlayerPrefs.Save();
	}
}

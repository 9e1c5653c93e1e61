/*
 * Loads saved settings from PlayerPrefs into static fields at Awake, so other scripts read the
 * volume without needing a reference to this object.
 */
using UnityEngine;

[System.Serializable]
public class messageCarrier : MonoBehaviour
{
	
	[System.NonSerialized]
	public static float 		musicVolume;
	[System.NonSerialized]
	public static float 		bgMusicVolume;
	[System.NonSerialized]
	public static int 		playerName;
	[System.NonSerialized]
	public static int 		playersWood;	
	[System.NonSerialized]
	public static int 		positionScore;			//积分系统长度密度对比
	

public void Awake ()
{
	musicVolume = PlayerPrefs.GetFloat ("musicVolume");				
	bgMusicVolume = PlayerPrefs.GetFloat ("bgMusicVolume");
	
	playerName = PlayerPrefs.GetInt ("playerName");
		// 0 means nothing has been stored yet. A random number from 1000 to 9999 is then saved, so
		// the same value comes back on later runs.
		if(playerName == 0)
	{
		int rand = Random.Range (1000, 10000);
		PlayerPrefs.SetInt ("playerName", rand);
		playerName = rand;
	}
	
	positionScore = PlayerPrefs.GetInt ("positionScore");				
}
		
}

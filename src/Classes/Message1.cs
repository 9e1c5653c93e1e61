/*
 * Stores a level payment result string in memory and in PlayerPrefs under LevelPay; the getter
 * returns only the in-memory copy.
 */
using UnityEngine;

[System.Serializable]
public class Message1 : MonoBehaviour
{
	private string strLevelPayReturn = string.Empty;

	public virtual void messgae3(string str)
	{
		this.strLevelPayReturn = str;
		PlayerPrefs.SetString("LevelPay", str);
		PlayerPrefs.Save();
	}

	public virtual string getLevelPayReturn()
	{
		return this.strLevelPayReturn;
	}
}

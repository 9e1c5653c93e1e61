/*
 * Handles payment result strings. When the received value equals OnlineShop.isPayOK, it adds bomb
 * planes to PlayerPrefs for whichever OnlineShop button flag is set, saves, and sends a GET
 * request reporting the amount. A separate handler opens the level-pay activity when told the
 * level is unpaid.
 */
using UnityEngine;

public class Message : MonoBehaviour
{ 
	public static string getPay;
	public static string resultCode;
	string url;
	private string PayLevelYesOrNo;
	WWW www;
	string imei=string.Empty;
	string PayLevelYes="PayDone";
	string PayLevelNo="NotPay";
    
	void Start()
	{
		// The device identifier is sent as the imm query value in each report.
		imei=SystemInfo.deviceUniqueIdentifier;
	}

	void messgae(string str)
	{
		getPay=str;
		if(OnlineShop.isPayOK.Equals(getPay))
		{
			if(OnlineShop.UIButton1)
			{
				// Each flag selects a pack: button 1 adds 4 and reports payrmb=2, button 2 adds 12
				// and reports 4, button 3 adds 30 and reports 6, so a stored 3 becomes 7 after
				// button 1.
				PlayerPrefs.SetInt("currentTotalBombPlane",PlayerPrefs.GetInt("currentTotalBombPlane")+4);
				PlayerPrefs.Save();
				url="http://203.0.113.10:6666/payWWW/GetPAYNUM?imm="+imei+"&payrmb="+2;
				www=new WWW(url);
			}
			if(OnlineShop.UIButton2)
			{
				PlayerPrefs.SetInt("currentTotalBombPlane",PlayerPrefs.GetInt("currentTotalBombPlane")+12);
				PlayerPrefs.Save();
				url="http://203.0.113.10:6666/payWWW/GetPAYNUM?imm="+imei+"&payrmb="+4;
				www=new WWW(url);
			}
			if(OnlineShop.UIButton3)
			{
				PlayerPrefs.SetInt("currentTotalBombPlane",PlayerPrefs.GetInt("currentTotalBombPlane")+30);
				PlayerPrefs.Save();
				url="http://203.0.113.10:6666/payWWW/GetPAYNUM?imm="+imei+"&payrmb="+6;
				www=new WWW(url);
			}
		}
	}
	void messgae1(string str)
	{
		resultCode=str;
	}
	void messgae2(string str)
	{
		PayLevelYesOrNo=str;
		Debug.Log("PayLevelYesOrNo ="+PayLevelYesOrNo);
		// Only the exact string NotPay starts the Android activity; any other value is just
		// logged.
		if(PayLevelNo.Equals(PayLevelYesOrNo))
		{
			AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("StartLevelPayActivity");
		}
	}

}

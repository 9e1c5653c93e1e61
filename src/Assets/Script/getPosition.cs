/*
 * Fetches a ranking board from a web service and shows it. Start sends the first ten characters of
 * the device id and the saved score. getData splits the '#'-separated reply, putting even-indexed
 * fields in imeis and odd-indexed fields in scores. OnGUI draws one row per score plus a bottom
 * row for this device, and the refresh button reruns the request with the values read in Start.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public class getPosition : MonoBehaviour {

	private float sw;
	private float sh;
	private string url;
	private WWW www;
	private string imei="";
	private string score="";
	private string rdStr="";
	//初始化imei与score
	
	private Array imeis=new Array();
	private Array scores=new Array();
	private Array imeis_scores=new Array();
	private int i;
	//初始化imeis与scores
	
	
	
	

	private bool showRefreshFlag;
	private bool buttondown;
	
	
	public GUIStyle refrashStyle;
	public GUIStyle quitStyle;
	
	
	public Texture commonBg,bg;
	public Texture[] militaryRankT=new Texture[11];
	public   virtual void  Start (){
		sw = Screen.width;
		sh = Screen.height;
		
		imei=SystemInfo.deviceUniqueIdentifier;
		// Substring throws if the identifier has fewer than 10 characters.
		imei=imei.Substring(0,10);
		score=PlayerPrefs.GetInt("positionScore").ToString();
		StartCoroutine(getData(imei,score));
		showRefreshFlag=false;
		commonBg=Resources.Load("textures/UI/通用背景")as Texture;
		bg=Resources.Load("textures/UI/军阶榜") as Texture;
		buttondown=true;
		
	}
	
	public   virtual void  OnGUI (){
		if(bg!=null){
			
			GUI.DrawTexture(new Rect(0,0,sw,sh),commonBg);
			GUI.DrawTexture(new Rect(0.1f*sw, 0.1f*sh, 0.8f*sw, 0.8f*sh),bg);
			
		}
		
		if(buttondown){
			if(GUI.Button(new Rect(0.25f*sw, 0.815f*sh, sw/12, sh/16), "", refrashStyle)){
				StartCoroutine(getData(imei,score));
			
				
			}
			
			if(GUI.Button(new Rect(0.66f*sw, 0.815f*sh, sw/12, sh/16), "", quitStyle)){
				Application.LoadLevel(0);
			}
		}
		
		
		// This list is empty until the first successful reply, so no rows are drawn before then.
		if(imeis_scores.length>0){
			
			for(i=0;i<scores.length;i++){
				 
				// Rows start two row-heights down, and each row is sh/23 below the one before it.
				GUI.BeginGroup(new Rect(0.23f*sw,0.205f*sh+(i+2)*sh/23,sw,sh/15));
				
				GUI.Label(new Rect(0, 0, 0.15f*sw,  0.04f*sh), imeis[i].ToString());
				GUI.DrawTexture(new Rect(0.21f*sw, 0, 0.1f*sw,  0.04f*sh), militaryRankT[i]);
				GUI.Label(new Rect(0.42f*sw,0, 0.12f*sw,  0.04f*sh), scores[i].ToString());
				
				
				GUI.EndGroup();
			}
			
			
			GUI.BeginGroup(new Rect(0.23f*sw,0.73f*sh,sw,sh/15));
			
				GUI.Label(new Rect(0, 0, 0.15f*sw,  0.04f*sh), imei);
				// The last imeis field is parsed as a number and capped at 10, then values under
				// 10 drop by one: 3 gives index 2, and 15 gives index 10.
				var turn =(int.Parse((imeis[imeis.length-1].ToString()))<=10)?int.Parse((imeis[imeis.length-1].ToString())):10;
				Debug.Log("turn=="+turn);
				turn=turn<10?turn-1:10;
				Debug.Log("turn=="+turn);
				
				GUI.DrawTexture(new Rect(0.21f*sw, 0, 0.1f*sw,  0.04f*sh), militaryRankT[turn]);
				
				GUI.Label(new Rect(0.42f*sw,0, 0.12f*sw,  0.04f*sh), score.ToString());
				
				
			GUI.EndGroup();
				
			
		}
	}
	
	public  virtual IEnumerator getData ( string imei ,   string score  ){
		
		url="http://203.0.113.10:6666/testWWW/GetIMENUM?imei="+imei+"&"+"score="+score;
		
		www=new WWW(url);
		
		yield return www;
		// On an error the previous lists are kept and still drawn.
		if(www.error!=null) yield break;
		rdStr=www.text;
		string sep = "#";
		imeis_scores=(Array)rdStr.Split(sep.ToCharArray());
		
		imeis.clear();
		scores.clear();
		
		
		// The fields alternate, e.g. "a#10#b#20" gives imeis a,b and scores 10,20.
		for(var j=0;j<imeis_scores.length;j++){
			if(j%2==0){
				imeis.Push(imeis_scores[j]);
			}else{
				scores.Push(imeis_scores[j]);
			}
		}
		i=0;
		var tem=imeis[imeis.length-1];
		imeis.Pop();
		imeis.Push(tem);
	}
	

	

}

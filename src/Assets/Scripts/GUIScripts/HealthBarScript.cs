/*
 * Gives an enemy or boss a GUI health bar. Awake spawns the bar from healthBarPrefab, finds the
 * "game" object's Game component and copies that level's health value into currHealth and
 * maxHealth. Each Update then places the bar at the owner's viewport position and sizes it by
 * currHealth / maxHealth, so any change to currHealth shows on the next frame.
 */
using UnityEngine;

/// <summary>
/// 每个boss 或 小怪的血条 
/// </summary>
public class HealthBarScript : MonoBehaviour
{
	public GameObject healthBarPrefab; //血条的预设
	public GameObject healthBarObj; //生成的血条的预设
	
	/// <summary>
	/// Per-level health values, picked by Game.currentLevel 1 to 12 in initLvData.
	/// </summary>
	public float healthLv1;
	public float healthLv2;
	public float healthLv3;
	public float healthLv4;
	public float healthLv5;
	public float healthLv6;
	public float healthLv7;
	public float healthLv8;
	public float healthLv9;
	public float healthLv10;
	public float healthLv11;
	public float healthLv12;
	
	public float currHealth;
	public float maxHealth;

	public int healthBarWidth;

	private Transform myTransform;
	public void Awake()
	{
		myTransform = transform;
		healthBarObj = Instantiate(healthBarPrefab , myTransform.position , myTransform.rotation) as GameObject;
		
		// Throws if the scene has no object named "game", because the result is used at once.
		var game = (Game)GameObject.Find ("game").GetComponent("Game");
		
		this.initLvData(game.currentLevel);
		
		this.GetComponent<AudioSource>().enabled = true;
	}
	
	public void Update()
	{
		if(!healthBarObj) return;

		// WorldToViewportPoint gives x and y as 0..1 screen fractions, the space a GUITexture is
		// positioned in, so the offsets below are also fractions of the screen.
		healthBarObj.transform.position = Camera.main.WorldToViewportPoint(myTransform.position);
		
		if(name == "bossInstanceObj") //boss
		{	
			Vector3 pos = healthBarObj.transform.position;
			pos.y = pos.y + 0.08f;
			healthBarObj.transform.position = pos;
		}
		else //小怪
		{
			Vector3 pos = healthBarObj.transform.position;
			pos.y = pos.y + 0.02f;
			pos.x = pos.x - 0.03f; 
			healthBarObj.transform.position = pos;
		}
		
		// Example: currHealth 30 of maxHealth 120 gives 0.25, so the bar is 5 pixels wide out of
		// 20. The negated test also catches NaN, as from 0 / 0, and turns it into 0.
		var healthBarRatio = currHealth / maxHealth;
		if (!(healthBarRatio >= 0)) healthBarRatio = 0;
		healthBarWidth = (int)(healthBarRatio * 20);

		healthBarObj.guiTexture.pixelInset = new Rect(10,10,healthBarWidth,5);
	}
	
	public void initLvData(int cLevel)
	{
		// A level outside 1 to 12 matches no case and leaves currHealth and maxHealth as they
		// were.
		switch(cLevel)
		{
			case 1:
				this.currHealth = this.healthLv1;
				this.maxHealth = this.healthLv1;
				break;
				
			case 2:
				this.currHealth = this.healthLv2;
				this.maxHealth = this.healthLv2;
				break;
				
			case 3:
				this.currHealth = this.healthLv3;
				this.maxHealth = this.healthLv3;
				break;
			
			case 4:
				this.currHealth = this.healthLv4;
				this.maxHealth = this.healthLv4;
				break;
			
			case 5:
				this.currHealth = this.healthLv5;
				this.maxHealth = this.healthLv5;
				break;
				
			case 6:
				this.currHealth = this.healthLv6;
				this.maxHealth = this.healthLv6;
				break;
			
			case 7:
				this.currHealth = this.healthLv7;
				this.maxHealth = this.healthLv7;
				break;
			case 8:
				this.currHealth = this.healthLv8;
				this.maxHealth = this.healthLv8;
				break;
			
			case 9:
				this.currHealth = this.healthLv9;
				this.maxHealth = this.healthLv9;
				break;
			
			case 10:
				this.currHealth = this.healthLv10;
				this.maxHealth = this.healthLv10;
				break;
			
			case 11:
				this.currHealth = this.healthLv11;
				this.maxHealth = this.healthLv11;
				break;
			
			case 12:
				this.currHealth = this.healthLv12;
				this.maxHealth = this.healthLv12;
				break;
		}
	}
}

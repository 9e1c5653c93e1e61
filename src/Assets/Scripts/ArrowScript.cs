/*
 * A projectile that destroys itself after 1.5 seconds. On touching a collider tagged "enemyAim",
 * it plays a hit sound and spawns the hit effect half a unit above the target's root. It also
 * subtracts its damage from the root's HealthBarScript, unless that health is already zero or
 * below.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ArrowScript : MonoBehaviour
{
	public 	GameObject 		ps;				//击到效果
	public 	int 			shangHai;		//伤害
	
	public AudioSource 		be_shooted_obj;
	
	private Transform 		myTranform;
	
	public float hitPropably;
  
  public void Awake ()
  {
  		myTranform = transform;
        StartCoroutine(destroySelf());  //1.5秒后自我销毁
        
        audio.volume = messageCarrier.musicVolume;
        
        // Damage is rolled once at spawn, between hitPropably × shangHai and shangHai and then
        // floored; for example, 0.5 and 20 give 10 up to 20.
        shangHai = Mathf.FloorToInt(Random.Range(hitPropably * shangHai, shangHai));
  }
	
  //防守射击时击中  坦克跟着伤血
	public void OnTriggerEnter (Collider enemy)
	{
		if (enemy.tag == "enemyAim")
		{
			//展示弓箭击中效果
			if(Game.soundSwitch)			be_shooted_obj.Play();
			
			Destroy(this.gameObject);        //子弹消失
			HealthBarScript 	healthBarScript;
		
			//击中坦克效果
			healthBarScript = (HealthBarScript)enemy.transform.root.gameObject.GetComponent ("HealthBarScript"); 
			Instantiate (ps, 
			          				              new Vector3 (enemy.transform.root.position.x, enemy.transform.root.position.y + 0.5f, enemy.transform.root.position.z), 
												  Quaternion.identity);
			
			if (healthBarScript.currHealth <= 0) 	return ;
			
			healthBarScript.currHealth = healthBarScript.currHealth - shangHai;
			
			gameObject.rigidbody.velocity = Vector3.zero;           //停止移动
		}
	
}
	
	
  public IEnumerator destroySelf()
  {
      yield return new WaitForSeconds(1.5f);
      Destroy(gameObject);         //时间到炸弹销毁

  }
}

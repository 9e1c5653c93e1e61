/*
 * Retags "enemyAim" objects as "hide" while they are inside this trigger, so tag-based searches
 * skip them, and restores the tag when they leave.
 */
using UnityEngine;

[System.Serializable]
public class hideEnemyCtrl : MonoBehaviour
{
	
	public void OnTriggerEnter(Collider other) 
	{ 
		if(other.tag == "enemyAim")		other.tag = "hide";
	}
	
	public void OnTriggerExit(Collider other) 
	{ 
		if(other.tag == "hide")		other.tag = "enemyAim";
	}

}

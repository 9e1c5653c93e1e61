/*
这个脚本是添加一些东西，不在玩法的部分，本脚本用于控制大爆炸的效果。
*/
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BigBang : MonoBehaviour
{
    Transform myTransform;
    /// <summary>
    /// playBoomb shows one entry per frame for eighteen frames, so this array needs at least
    /// eighteen textures.
    /// </summary>
    public Texture[] boombPic = new Texture[18];

    GameObject temTrashObj;

    // Use this for initialization
    public virtual void Start()
    {
        myTransform = transform;
        StartCoroutine("playBoomb");
    }

    public virtual IEnumerator playBoomb()
    {
        for (int i = 0; i < 18; i++)
        {
            myTransform.renderer.material.mainTexture = boombPic[i];
            yield return null;
        }
        // The object is destroyed right after the eighteenth texture has been shown.
        Destroy(myTransform.gameObject);
    }

    //删除残余物 trash
    public virtual IEnumerator DestroyTrash()
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(5);
        Destroy(temTrashObj);
    } 
}

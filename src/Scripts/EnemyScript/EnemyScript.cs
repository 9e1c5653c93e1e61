/*
 * Moves an enemy along one of two waypoint routes, pays out resources and score when its health
 * reaches zero, and damages the base when it runs past the last waypoint. Start reads the level
 * from the shared Game script, sets lastWayPoint and accel through initLvData, then fills both
 * route arrays by finding scene objects by name. While the game is not paused, Update calls
 * adjustISLastWP, which copies the route index into currentWaypoint and either calls walk or
 * charges the base and destroys the enemy. Hidden tanks start faint and untargetable, and
 * revealTank fades them in once currentWaypoint reaches appearPoint. Both ways out call
 * destroyHealthBar, which also refreshes the enemies-left bar in Game.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyScript : MonoBehaviour
{
    /// <summary>
    /// 0 while the enemy is moving; playDeath sets it to 1, which stops Update from calling
    /// adjustISLastWP.
    /// </summary>
    int state;

    //wayPoints存放的数组（四条路线）
    Transform[] wayLine_1, wayLine_2;

    //存储当前的航点角标（注意，不同的航线区间需要不同的老巢）
    int currentWaypoint1, currentWaypoint2, currentWaypoint3;

    //老巢收益（每种敌机的老巢收益不同，老巢收益与敌机速度正相关，更贪婪更不堪一击）
    public int obtainziYuan = 10;
    //死亡后的给家里带来的伤害
    public int base_shangHai = 10;

    //飞机直接获得qb的概率（这是随着关卡的不断攀升，攀升，攀升）
    public float obtainProbably1;
    /// <summary>
    /// initLvData uses obtainProbably1 to scale obtainziYuan at level 8 and obtainProbably2 at
    /// level 12.
    /// </summary>
    public float obtainProbably2;

    Transform myTransfrorm;

    float currentSpeed;
    public float accel = 0.6f;

    /// <summary>
    /// The speeds are shifted by one level: initLvData uses accelLvN at level N+1, so accelLv1
    /// applies at level 2 and accelLv11 at level 12.
    /// </summary>
    public float accelLv1;
    public float accelLv2;
    public float accelLv3;
    public float accelLv4;
    public float accelLv5;
    public float accelLv6;
    public float accelLv7;
    public float accelLv8;
    public float accelLv9;
    public float accelLv10;
    public float accelLv11;

    float rotationDamping = 6;

    int currentLevel;
    /// <summary>
    /// Set in Start before initLvData, so it holds the inspector speed truncated to an int; for
    /// example 0.6 becomes 0.
    /// </summary>
    int iniAccel;

    //坦克爆炸小动画
    public GameObject tankBoombEffectObj;

    //音乐
    public AudioSource death_music;
    public AudioSource lose_score;

    //现在还没有使用到，获得的分数
    public int i;

    //坦克杀死之后的得分
    public int obtainScore = 1000;

    //有三条航线，但是实际上只用到了2条
    public int lineSelectNum;

    //最后一个航点
    int lastWayPoint;

    //角度计算
    public float angle;
    /// <summary>
    /// The angle between child 0 and child 2, used in walk to tell which side of the reference the
    /// heading falls on.
    /// </summary>
    float angle2;

    Transform nextTargetPosition;
    Transform myTransform;
    /// <summary>
    /// The child at index 1; changeTankPic swaps its texture and playDeath places the wreck and
    /// explosion at its position.
    /// </summary>
    Transform childPlaneForShowPic;

    //判断是否已经被清除了的杯具坦克
    public bool dead;

    //游戏物体
    private GameObject gameObj;

    /// <summary>
    /// The shared game state this enemy reads and writes: wood, score, enemiesLeft, baseHealth and
    /// killedEnemies.
    /// </summary>
    Game gameScript;

    //敌人是否被暂停的状态
    public bool enemyState;

    //当前航点角标
    public int currentWaypoint;

    //以下变量用于判断屏幕的长宽以便后续调整放大图片的大小
    private float screenWidth;
    private float screenHeight;

    /*total Enemies*/
    float totalEnemies = 0;

    //load the config_wayPointTotalNum The txt info
    [NonSerialized]
    private static TextAsset way_point_quantity_config = (TextAsset)Resources.Load("config_text/way_point_quantity_config");

    //挂载生命条，为了在敌人被杀会把血条杀掉
    HealthBarScript healthBarScript;

    //trash残骸
    public GameObject trashObj;

    //通过脚本获得CameraShake的脚本里的一个函数的引用
    cameraShakeCtrl cameraShakeJs;

    //敌人瞄准的目标
    public GameObject thisAim;

    //当前坦克的飞机图片，用于在隐身坦克存在状态时进行出现与隐藏切换（还会调节血条的大小，通信干扰仪电磁脉冲剩余时间度）
    public GameObject thisTankPlan;

    //用于显现的点
    public int appearPoint;

    //每一个隐身状态的坦克实例应该被赋值不同的值，但是对于多次进入spawn但却操作同一个坦克实例的对象应该赋值相同的值
    //有迷踪的能力的坦克集合的布尔变量的一致
    public bool isHide;

    //坦克爆炸预设体
    public GameObject boombPrab;

    // Use this for initialization
    public virtual void Start()
    {
        //坦克声音
        audio.volume = messageCarrier.musicVolume;
        // All three sources follow the same global music volume.
        death_music.volume = messageCarrier.musicVolume;
        lose_score.volume = messageCarrier.musicVolume;

        //get the references (this function)
        cameraShakeJs = (cameraShakeCtrl)Camera.main.gameObject.GetComponent("cameraShakeCtrl");

        //get the current accel 记录初始的加速度
        iniAccel = (int)accel;
        myTransform = transform;
        state = 0;
        myTransfrorm = transform;
        gameObj = GameObject.Find("game");
        gameScript = (Game)gameObj.GetComponent("Game");
        // currentLevel has to be read before initLvData, which branches on it.
        currentLevel = gameScript.currentLevel;
        enemyState = true;
        totalEnemies = gameScript.totalEnemy;

        //屏幕的宽和高
        screenWidth = Screen.width;
        screenHeight = Screen.height;


        //获得飞机的引用，为了坦克死亡时候进行销毁
        childPlaneForShowPic = myTransform.GetChild(1);

        /*生命条*/
        healthBarScript = (HealthBarScript)GetComponent("HealthBarScript");

        //计算初始化的航线的数目和老巢的位置以及赋值
        initLvData();
        // The arrays hold lastWayPoint + 2 slots, but only indices 0 to lastWayPoint are filled.
        // At level 2, lastWayPoint is 11, each array has 13 slots, and waypoint1_1 to waypoint1_12
        // fill indices 0 to 11.
        wayLine_1 = new UnityEngine.Transform[lastWayPoint + 2];
        wayLine_2 = new UnityEngine.Transform[lastWayPoint + 2];
        // Both routes are looked up whatever lineSelectNum is, so the scene must contain every
        // named waypoint of both routes.
        initWayPoints(wayLine_1, "waypoint1_", "wayLine_1", lastWayPoint + 1);
        initWayPoints(wayLine_2, "waypoint2_", "wayLine_2", lastWayPoint + 1);

        //开启隐身
        if (isHide)
        {
            // Runs after healthBarScript has been fetched, and hideTank still checks whether the
            // bar object exists yet.
            hideTank();
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Game.pause is static, so one flag freezes every enemy's movement and death check.
        if (!Game.pause)
        {
            if (state == 0)
            {
                adjustISLastWP(lastWayPoint);
                //显现隐藏中的坦克
                if (isHide && currentWaypoint >= appearPoint)
                {
                    // isHide is not cleared here, so a new revealTank coroutine starts on each
                    // Update while the tank is at or past appearPoint.
                    StartCoroutine(revealTank());
                }
            }
            // dead stops the reward from being paid twice, because Destroy in playDeath only takes
            // effect at the end of the frame.
            if (!dead && healthBarScript.currHealth <= 0)
            {
                gameScript.playersWood = gameScript.playersWood + obtainziYuan;
                gameScript.playerScore = gameScript.playerScore + obtainScore;
                gameScript.enemiesLeft = gameScript.enemiesLeft - 1;
                playDeath();
                dead = true;
            }
        }
    }

    //enemy walk function 敌人walking 
    public virtual void walk()
    {
        // enemyState is set true in Start; setting it false freezes the enemy in place.
        if (enemyState == true)
        {
            // walk expects lineSelectNum to be 0 or 1; for any other value targetRotation stays
            // null and the cast below fails.
            System.Object targetRotation = null;
            UnityEngine.Vector3 heading = new UnityEngine.Vector3();
            //这种方式适合上面所定义的播放的航线中有的航点角标
            if (lineSelectNum == 0)
            {
                targetRotation = UnityEngine.Quaternion.LookRotation(wayLine_1[currentWaypoint1].position
                                                              - myTransform.position);
                heading = wayLine_1[currentWaypoint1].position - myTransform.position;
            }
            else if (lineSelectNum == 1)
            {
                targetRotation = UnityEngine.Quaternion.LookRotation(wayLine_2[currentWaypoint2].position
                                                             - myTransform.position);
                heading = wayLine_2[currentWaypoint2].position - myTransform.position;
            }

            //鉴于上面绘制航线不同的航点不同，会导致运行时敌方坦克的航点会切换，所以需要将这个当前的角标映射出来
            if (heading.magnitude < 0.2f)
            {
                if (lineSelectNum == 0)
                {
                    currentWaypoint1++;
                    currentWaypoint = currentWaypoint1;
                }
                else if (lineSelectNum == 1)
                {
                    currentWaypoint2++;
                    currentWaypoint = currentWaypoint2;
                }
            }

            //adjust the rotation of the tank(ai tank)
            heading = heading.normalized;
            // Only child 0 turns toward the waypoint; the root is moved along the heading by
            // Translate, which works in the root's own axes.
            myTransform.GetChild(0).rotation = (UnityEngine.Quaternion)targetRotation;
            myTransform.Translate(heading * Time.deltaTime * accel);

            //adjust the rotation of the picture(only adjust the picture)
            angle = UnityEngine.Quaternion.Angle(myTransform.GetChild(0).rotation, UnityEngine.Quaternion.identity);
            angle2 = UnityEngine.Quaternion.Angle(myTransform.GetChild(0).rotation, myTransform.GetChild(2).rotation);
            if (angle2 < 90f)
            {
                angle = 360f - angle;
            }
        }
    }
    //死亡后
    public virtual void playDeath()
    {
        //参数为真才播放
        if (Game.soundSwitch)
            death_music.Play();

        // State 1 keeps Update from moving the enemy during the rest of this frame.
        state = 1;
        //生成残骸
        UnityEngine.Animation anim = this.GetComponentInChildren(typeof(UnityEngine.Animation)) as UnityEngine.Animation;

        //残骸、爆炸、摄像机抖动（需要一些发散性，随机性。
        UnityEngine.Object.Instantiate(trashObj, new UnityEngine.Vector3(childPlaneForShowPic.position.x, gameObj.transform.position.y + 0.01f, childPlaneForShowPic.position.z), UnityEngine.Quaternion.Euler(0, UnityEngine.Random.rotation.y, 0));
        UnityEngine.Object.Instantiate(boombPrab, new UnityEngine.Vector3(childPlaneForShowPic.position.x, gameObj.transform.position.y + 0.5f, childPlaneForShowPic.position.z), Quaternion.identity);
        // The shake coroutine is started on the camera script, so it keeps running after this
        // enemy is destroyed.
        cameraShakeJs.StartCoroutine(cameraShakeJs.explodeCameraEffect());

        //销毁血条
        destroyHealthBar();

        // The kill counts both for the current game and for the static total on MainMenu.
        gameScript.killedEnemies = gameScript.killedEnemies + 1;
        MainMenu.killedEnemies = MainMenu.killedEnemies + 1;

        UnityEngine.Object.Destroy(this.gameObject);

    }

    public virtual void OnTriggerEnter(Collider col)
    {
        if (lineSelectNum == 0 && col.name.StartsWith("waypoint1"))
        {
            return;
        }
        if (lineSelectNum == 1 && col.name.StartsWith("waypoint2"))
        {
            return;
        }
        if (lineSelectNum == 2 && col.name.StartsWith("waypoint3"))
        {
            return;
        }
    }

    //消除血条
    public virtual void destroyHealthBar()
    {
        // Removes both the bar object and its component, then redraws the enemies-left bar.
        UnityEngine.Object.Destroy(healthBarScript.healthBarObj);
        UnityEngine.Object.Destroy(healthBarScript);
        //一但敌人被摧毁，更新UI的上部分
        updateLeftEnemyBar();
    }


    //adjust whether the current WayPoint is the last.
    public virtual void adjustISLastWP(int lastWP)
    {
        //update the global current number 更新当前的航点角标
        if (lineSelectNum == 0)
        {
            // Copies the index of the active route into the shared currentWaypoint, which the
            // reveal check in Update reads.
            currentWaypoint = currentWaypoint1;
        }
        else if (lineSelectNum == 1)
        {
            currentWaypoint = currentWaypoint2;
        }
        else if (lineSelectNum == 2)
        {
            currentWaypoint = currentWaypoint3;
        }

        //判断是否到了最后一个点
        if (currentWaypoint <= lastWP)
        {
            walk();
        }
        else
        {

            //分数减少
            if (gameScript.baseHealth > 0)
            {
                gameScript.baseHealth = gameScript.baseHealth - base_shangHai;
                gameScript.enemiesLeft = gameScript.enemiesLeft - 1;
                //分数减少的音乐
                if (Game.soundSwitch)
                    lose_score.Play();
            }

            /*删除敌机*/
            UnityEngine.Object.Destroy(this.gameObject);
            //放置这个语句的位置非常重要，不然报错，原因时空引用
            destroyHealthBar();
            updateLeftEnemyBar();
        }
    }

    //判断当前的敌机的速度
    public virtual void SwichAccel(System.Object enemyName)
    {

        //闪电
        if (Equals(enemyName, "enemy1"))
        {
            // Equals here is the static object.Equals, so a string name matches by value, and an
            // unlisted name leaves accel unchanged. For levels 2 to 12, initLvData in Start
            // overwrites any value set before Start.
            accel = 0.75f;
        }
        else if (Equals(enemyName, "enemy2"))
        {
            accel = 0.6f;
        }
        //坦克
        else if (Equals(enemyName, "enemy3"))
        {
            accel = 1.5f;
        }
        else if (Equals(enemyName, "bossInstanceObj"))
        {
            accel = 0.5f;
        }
        //飞机
        else if (Equals(enemyName, "enemy5"))
        {
            accel = 0.75f;
        }
        //坦克
        else if (Equals(enemyName, "enemy6"))
        {
            accel = 0.75f;
        }
        //坦克
        else if (Equals(enemyName, "enemy7"))
        {
            accel = 0.75f;
        }
    }


    //enemy change whole directions 敌方的八个翻转
    public virtual void changeTankPic(UnityEngine.Texture[] tankPics, float angle)
    {
        // Sixteen 22.5-degree sectors centred on multiples of 22.5. Index 4 is used at 0 degrees
        // and the index goes up by one per sector, wrapping so 270 degrees uses index 0; for
        // example 100 degrees falls in (78.75, 101.25] and uses index 8. tankPics needs sixteen
        // entries.
        if ((angle <= 11.25f) || (angle > 348.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[4];
        }
        else if ((angle > 11.25f) && (angle <= 33.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[5];
        }
        else if ((angle > 33.75f) && (angle <= 56.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[6];
        }
        else if ((angle > 56.25f) && (angle <= 78.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[7];
        }
        else if ((angle > 78.75f) && (angle <= 101.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[8];
        }
        else if ((angle > 101.25f) && (angle <= 123.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[9];
        }
        else if ((angle > 123.75f) && (angle <= 146.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[10];
        }
        else if ((angle > 146.25f) && (angle <= 168.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[11];
        }
        else if ((angle > 168.75f) && (angle <= 191.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[12];
        }
        else if ((angle > 191.25f) && (angle <= 213.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[13];
        }
        else if ((angle > 213.75f) && (angle <= 236.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[14];
        }
        else if ((angle > 236.25f) && (angle <= 258.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[15];
        }
        else if ((angle > 258.75f) && (angle <= 281.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[0];
        }
        else if ((angle > 281.25f) && (angle <= 303.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[1];
        }
        else if ((angle > 303.75f) && (angle <= 326.25f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[2];
        }
        else if ((angle > 326.25f) && (angle <= 348.75f))
        {
            childPlaneForShowPic.renderer.material.mainTexture = tankPics[3];
        }
    }

    //初始化航点
    public virtual void initWayPoints(UnityEngine.Transform[] wayPointsArray, string prefix, string tagName, int lastWayPoint)
    {
        // Waypoint names are 1-based while the slots are 0-based, so slot i holds prefix + (i +
        // 1). In this method lastWayPoint is a count, not an index.
        int i = 0;
        string objName = null;
        for (; i < lastWayPoint; i++)
        {
            objName = prefix + (i + 1).ToString();
            wayPointsArray[i] = GameObject.Find(objName).transform;
            // Each tag must already be defined in the project, because Unity throws when an
            // undefined tag is assigned.
            wayPointsArray[i].tag = tagName;
        }
    }

    //更新左上角的飞机矩阵
    public virtual void updateLeftEnemyBar()
    {
        // Both values are floats, so the ratio is not cut off by integer division; with 5 of 20
        // enemies left, x is 0.25 × sw × 3.4 / 30. If totalEnemy is 0, the division gives infinity
        // or NaN rather than throwing.
        float enemiesLeft = gameScript.enemiesLeft;
        float totalEnemy = gameScript.totalEnemy;
        gameScript.leftEnemiesTexturesRect[1] = new UnityEngine.Rect(enemiesLeft / totalEnemy * Game.sw * 3.4f / 30f, Game.sh / 100, Game.sw / 45, Game.sh * 0.4f / 17f);
    }

    //初始化航线的个数和老巢位置
    public virtual void initLvData()
    {
        // For level 1 or any level outside 2 to 12, lastWayPoint stays 0 and accel keeps its
        // inspector value, so each route array gets two slots with one waypoint filled.
        if (currentLevel == 2)
        {
            lastWayPoint = 11;
            accel = accelLv1;
        }
        else if (currentLevel == 3)
        {
            lastWayPoint = 25;
            accel = accelLv2;
        }
        else if (currentLevel == 4)
        {
            lastWayPoint = 23;
            accel = accelLv3;
        }
        else if (currentLevel == 5)
        {
            lastWayPoint = 28;
            accel = accelLv4;
        }
        else if (currentLevel == 6)
        {
            lastWayPoint = 11;
            accel = accelLv5;
        }
        else if (currentLevel == 7)
        {
            lastWayPoint = 13;
            accel = accelLv6;
        }
        else if (currentLevel == 8)
        {
            lastWayPoint = 9;
            accel = accelLv7;
            //使用飞机的概率的价值比较高，所以飞机会时不时的将这些金钱投递到老家去
            obtainziYuan = (int)(obtainProbably1 * obtainziYuan);
        }
        else if (currentLevel == 9)
        {
            lastWayPoint = 12;
            accel = accelLv8;
        }
        else if (currentLevel == 10)
        {
            lastWayPoint = 18;
            accel = accelLv9;
        }
        else if (currentLevel == 11)
        {
            lastWayPoint = 16;
            accel = accelLv10;
        }
        else if (currentLevel == 12)
        {
            lastWayPoint = 13;
            accel = accelLv11;
            //使用飞机的概率的价值比较高，所以飞机会时不时的将这些金钱投递到老家去
            obtainziYuan = (int)(obtainProbably2 * obtainziYuan);
        }

    }

    //闭幕模式所产生的隐身效果，使得随后的敌方坦克的航点航线均为临近本方的所能看到的坦克的航点与航线
    public virtual void hideTank()
    {
        //使隐身坦克不能被瞄准
        thisAim.tag = "hide";

        //使本坦克隐身
        float alphaV = 0.1f;
        // Color is a struct, so it is copied, changed and assigned back. Reading renderer.material
        // gives this renderer its own material, so only this tank turns faint.
        Color tempColor = thisTankPlan.renderer.material.color;

        //注意如果这个对象的属性不是一个独立的变量而是其中的一个属性，必须要分开来。
        tempColor.a = alphaV;
        thisTankPlan.renderer.material.color = tempColor;

        //血条跟着一起走,如果此时血条已经加载完毕了的话
        if (healthBarScript && healthBarScript.healthBarObj)
        {
            healthBarScript.healthBarObj.SetActiveRecursively(false);
        }

    }

    //被隐藏了的坦克通过航点的时候突然显现出来（死亡之前保持显现）
    public virtual System.Collections.IEnumerator revealTank()
    {

        //可以被瞄准
        thisAim.tag = "enemyAim";

        //一定程度的透明化，然后隔一段时间变得不透明
        int count = 0;
        // Nine frames of +0.1 alpha each take a tank hidden at 0.1 up to about 1.0.
        while (count < 9)
        {
            float alphaV = thisTankPlan.renderer.material.color.a + 0.1f;
            Color tempColor = thisTankPlan.renderer.material.color;
            //注意如果这个对象的属性不是一个独立的变量而是其中的一个属性，必须要分开来。
            tempColor.a = alphaV;
            thisTankPlan.renderer.material.color = tempColor;

            yield return null;
            count++;
        }

        //提供显示血条
        healthBarScript.healthBarObj.SetActiveRecursively(true);
    }
}

/*
 * Runs the player once Init has been called and only while the GameManager state is Play: Update
 * moves height toward the slider, steers, pulls pitch back toward level, restores energy when
 * idle, drains air below the surface and food over time, pushes values to the bars, then calls
 * AnimUpdate and CatEvents. FixedUpdate applies forward movement. The countdowns eatf and attackf
 * are shared by every action: while either is running, movement, attacking and eating are blocked.
 * PTC supplies the object and tag currently touched, and CatEvents turns them into the buttons on
 * show. Health at zero or below resets the stats to 25 and ends the game through gm.Lose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives the player whale while gm.gameState is Play: steering, height, stat drain, and the action
/// buttons chosen from the current trigger contact.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init; TutorSc reaches the controller through this field.
    /// </summary>
    public static PlayerController Instance = null;


    public GameObject player;
    public GameObject whale;
    public float h;

    public int childs_count;
    public int pod_count;

    public TaskController tasks;
    public GameObject ally_prefub;
    public Transform ally_parent;
    public Text need_lvl_text;


    public float runSpeed;
    public float turnSpeed;
    public float attackSpeed;
    public float jumpSpeed;

    public Transform trForward;
    public Transform trCenter;

    public float attack_delay;
    public int attack_damage = 20;

    public int healthMax;
    public int healthCurrent;

    public int energyMax;
    public int energyCurrent;

    public int foodMax;
    public int foodCurrent;

    public int airMax = 100;
    public int airCurrent = 100;

    public Bar barHealth;
    public Bar barEnergy;
    public Bar barFood;
    public Bar barAir;

    public float eattimer;
    public float eatf;

    public float attacktimer;
    public float attackf;

    bool jumping = false;

    public PlayerTriggerCollider PTC;

    public Button jump;
    public Button attack;
    public GameObject btnFood;
    public GameObject btnBaby;
    public GameObject btnPod;

    public Slider height_slider;
    public OverlayTimer attack_timer;

    public MissionBox mission_box;
    public StatisticBox statistic;
    public Transform arrow;

    public Animation anim;
    public int animstate;

    public Transform L1TR;
    public Transform L2TR;

    public bool mission_text_shown = false;

    public AudioSource on_hit;

    /// <summary>
    /// Finds the scene object by name on every call and plays its AudioSource.
    /// </summary>
    public void SoundPlay(string s)
    {
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }
    GameManager gm;

    float t;
    int lvl;

    float airc;
    float idleTime;

    public GameObject textmission;
    public Text TEXTMISS;
    public GameObject TextOOO;

    /// <summary>
    /// Order matters: StaticData.Init must run before StatLevels and MissionTasks are read, and
    /// tasks.Init before mission_box.Init and the OnMissionComplited subscription.
    /// </summary>
    public void Init()
    {
        Instance = this;
        StaticData.Init();
        fader = GameObject.Find("FadeRed");
        gm = GetComponent<GameManager>();
        animstate = 0;

        eattimer = 1.0f;
        attacktimer = 0.5f;

        tasks.Init();
        tasks.OnMissionComplited += WINWIN;

        mission_box.Init(tasks);

        // Bar maximum is the base value plus the stat's upgrade level; for example, healthMax 100
        // with a health level of 5 gives a bar maximum of 105.
        barHealth.SetMax(healthMax + StaticData.StatLevels[StatType.health]);
        barEnergy.SetMax(energyMax + StaticData.StatLevels[StatType.energy]);
        barFood.SetMax(foodMax + StaticData.StatLevels[StatType.hunger]);
        barAir.SetMax(airMax + StaticData.StatLevels[StatType.o2]);

        // playerInfo is read only after LoadPlayerData has filled it.
        gm.LoadPlayerData();
        healthCurrent = gm.playerInfo.PHEALTH;
        energyCurrent = gm.playerInfo.PENERGY;
        foodCurrent = gm.playerInfo.PFOOD;

        // Saved health of zero or below is treated as having no usable save, so fixed starting
        // values of 50, 70 and 50 are written back.
        if (healthCurrent <= 0)
        {
            // initial stats
            gm.playerInfo.PHEALTH = 50;
            gm.playerInfo.PENERGY = 70;
            gm.playerInfo.PFOOD = 50;

            healthCurrent = gm.playerInfo.PHEALTH;
            energyCurrent = gm.playerInfo.PENERGY;
            foodCurrent = gm.playerInfo.PFOOD;
        }

        // Bars start out full, and Update overwrites them with the real stat values on its first
        // Play frame.
        barHealth.SetCurrent(barHealth.pmax);
        barEnergy.SetCurrent(barEnergy.pmax);
        barFood.SetCurrent(barFood.pmax);
        barAir.SetCurrent(barAir.pmax);

        gm.playerInfo.XP = 0;

        barAir.SetCurrent(airCurrent);
        airMax = 100;
        airCurrent = 100;

        attack_timer.time = attack_delay;

        TEXTMISS.text = StaticData.MissionTasks[StaticData.MissionLevel].Text;
        // The timed display is turned on only for mission level 0.
        MIBEVO_Show.Instance.show_on_timer = StaticData.MissionLevel == 0;

        // Odd mission levels spawn at L1TR and even ones at L2TR; for example, level 3 uses L1TR.
        if (StaticData.MissionLevel % 2 == 1)
            player.transform.position = L1TR.transform.position;
        else
            player.transform.position = L2TR.transform.position;

    }
    /// <summary>
    /// Turn amount is 0.9 × turnSpeed × joystick x in degrees per frame and is not scaled by
    /// deltaTime.
    /// </summary>
    public void RotatePlayer()
    {
        if (eatf == 0 && attackf == 0)
            animstate = 0;
        player.transform.Rotate(new Vector3(0, gm.JoyPos.x * turnSpeed * 0.9f, 0));
    }
    public void PlayerAttack()
    {
        if (eatf == 0 && attackf == 0)
        {
            // The integer Range(1, 4) returns 1, 2 or 3, so an attack costs 1 energy one time in
            // three.
            if (Random.Range(1, 4) == 2)
            {
                energyCurrent -= 1;
            }
            if (energyCurrent < 0)
                energyCurrent = 0;

            // With the attacktimer of 0.5 set in Init, attackf is above 0.2 here, so damage and
            // sound apply at the moment of the attack; AnimUpdate then counts attackf down and
            // blocks a new attack for 0.5 s.
            attackf = attacktimer;

            if (attackf > 0.2f)
            {
                if (PTC.colobj != null)
                    PTC.colobj.GetComponent<BotController>().healthCurrent -= attack_damage;
                SoundPlay("soundPunch");
            }

            animstate = 2;
            // The lunge sets velocity directly to 10 × attackSpeed along the player's forward
            // direction, replacing any current motion.
            player.GetComponent<Rigidbody>().velocity = 10 * player.transform.forward * attackSpeed;
        }
    }
    /// <summary>
    /// The button being visible stands for a food contact; eatf then drives the gains that
    /// CatEvents applies.
    /// </summary>
    public void PlayerFood()
    {
        if (btnFood.activeSelf && eatf == 0 && attackf == 0)
        {
            animstate = 3;
            eatf = eattimer;
        }
    }
    /// <summary>
    /// Expects PTC.colobj to hold a BotController, which is the case while CatEvents shows the baby
    /// or pod button.
    /// </summary>
    public void MakeBaby()
    {
        BotController b = PTC.colobj.GetComponent<BotController>();
        bool sex = b.male;

        if(!sex)
        {
            b.baby_created = true;
            GameObject baby = GameObject.Instantiate(ally_prefub);
            // The baby appears at a fixed world offset of (2, 0, 2) from the player.
            baby.transform.position = (player.transform.position + new Vector3(2, 0, 2));
            baby.transform.SetParent(ally_parent);
            btnBaby.SetActive(false);
            childs_count++;
        }
        else
        {
            // A male is recruited in place: it gains allyScript and the "ally" tag, then
            // Destroy(b) removes only its BotController component, not the GameObject.
            b.gameObject.AddComponent<allyScript>();
            b.GetComponent<allyScript>().isAlly = true;
            b.tag = "ally";
            // The tag is changed on PTC as well, so the next CatEvents call falls into its last
            // branch and hides every action button.
            PTC.coltag = "ally";
            Destroy(b);
            btnPod.SetActive(false);
            pod_count++;
        }

        // Fills the first inactive slot out of three in the herd or pod display; when all three
        // are already active, nothing changes.
        for (int i = 0; i < 3; i++)
        {
            if (!sex)
            {
                if (!statistic.herd[i].activeSelf)
                {
                    statistic.message_herd.gameObject.SetActive(false);
                    statistic.herd[i].SetActive(true);
                    break;
                }
            }
            else
            {
                if (!statistic.pod[i].activeSelf)
                {
                    statistic.message_pod.gameObject.SetActive(false);
                    statistic.pod[i].SetActive(true);
                    break;
                }
            }
        }
    }

    public void PlayerJump()
    {
        if (jumping)
            return;
        // Kinematic mode keeps physics from working against the scripted path while the jump runs.
        player.GetComponent<Rigidbody>().isKinematic = true;
        jumping = true;
        StartCoroutine("jump_timer");
    }
    /// <summary>
    /// Samples the curves over 1.5 s: the X curve offsets world z from the start point, the Y curve
    /// sets height, and the Rot curve sets pitch, so a jump always heads along world z whatever the
    /// player's facing.
    /// </summary>
    IEnumerator jump_timer()
    {
        float timer = 0f;
        Vector3 start_pos = player.transform.position;
        Vector3 tmp = new Vector3();
        while (timer < 1.5f)
        {
            tmp.x = 0f;
            tmp.z =jumpTraectoryX.Evaluate(timer);
            tmp.y =jumpTraectoryY.Evaluate(timer);
            
            player.transform.position = start_pos + tmp;


            tmp = player.transform.eulerAngles;
            tmp.x = jumpTraectoryRot.Evaluate(timer);
            player.transform.eulerAngles = tmp;

            timer += Time.deltaTime;
            yield return null;
        }

        Rigidbody rb = player.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        jumping = false;

        // Physics comes back on with a world-space velocity of 20 along z, which carries the end
        // of the jump forward.
        rb.velocity = new Vector3(0f,0f,20f);
    }


    public AnimationCurve jumpTraectoryY;
    public AnimationCurve jumpTraectoryX;
    public AnimationCurve jumpTraectoryRot;
    Vector3 jumpStartPos;
    /// <summary>
    /// Recomputes the button states on every frame from the tag and object currently touched.
    /// </summary>
    public void CatEvents()
    {

        if ((PTC.coltag == "food") && PTC.colobj != null)
        {
            btnFood.SetActive(true);
            btnBaby.SetActive(false);
            btnPod.SetActive(false);
            attack.interactable = false;
            // Runs on every frame in which eatf is above 0.2, so one bite with eattimer 1.0
            // repeats the +5 health, +5 energy and +10 food gains, each capped at the bar maximum,
            // over about 0.8 s of frames.
            if (eatf > 0.2)
            {
                healthCurrent = Mathf.Min(healthCurrent + 5, barHealth.pmax);
                energyCurrent = Mathf.Min(energyCurrent + 5, barEnergy.pmax);
                foodCurrent = Mathf.Min(foodCurrent + 10, barFood.pmax);
                SoundPlay("soundEat");
                BotController b = PTC.colobj.GetComponent<BotController>();
                if (b != null)
                    b.TryEat();
                btnFood.SetActive(false);
            }
        }
		else if ((PTC.coltag == "botwhale") && PTC.colobj != null && !PTC.colobj.GetComponent<BotController>().isded)
        {
            BotController b = PTC.colobj.GetComponent<BotController>();

            // An early return keeps whatever button states were set on the previous frame.
            if (b.baby_created)
                return;

            attack.interactable = true;
            btnFood.SetActive(false);

            bool show = true;

            // Gates are checked in order and the first match wins. Females need level 10 for the
            // first child, 15 for the second and 20 after that. Males need level 5, then 10, then
            // 15 as pod_count grows. Example: level 12 with childs_count 1 fails the first test
            // (12 < 10) and matches the second (12 < 15 with a child), so the button stays hidden.
            if (StaticData.PlayerLevel < 10 && !b.male)
            {
                show = false;
                need_lvl_text.text = "你必须至少达到10级才能生孩子  ";
                // The message is set every time but shown only after TutorSc has set
                // mission_text_shown.
                if(mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
            }
            else if (StaticData.PlayerLevel < 15 && childs_count > 0 && !b.male)
            {
                need_lvl_text.text = "你必须至少达到15级才能生孩子";
                if (mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
                show = false;
            }
            else if (StaticData.PlayerLevel < 20 && childs_count > 1 && !b.male)
            {
                need_lvl_text.text = "你必须至少达到20级才能生孩子";
                if (mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
                show = false;
            }
            else if (StaticData.PlayerLevel < 5 && b.male)
            {
                need_lvl_text.text = "你必须至少达到5级才能招募新的鱼到你的仓库";
                if (mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
                show = false;
            }
            else if (StaticData.PlayerLevel < 10 && b.male && pod_count > 0)
            {
                need_lvl_text.text = "你必须至少达到10级才能招募新的鱼到你的仓库";
                if (mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
                show = false;
            }
            else if (StaticData.PlayerLevel < 15 && b.male && pod_count > 1)
            {
                need_lvl_text.text = "你必须至少达到15级才能招募新的鱼到你的仓库";
                if (mission_text_shown)
                    need_lvl_text.gameObject.SetActive(true);
                show = false;
            }

            if(!b.male)
                btnBaby.SetActive(!b.agressive && show);
            else
                btnPod.SetActive(!b.agressive && show);
        }
        else if (PTC.coltag == "enemy" && PTC.colobj != null && !PTC.colobj.GetComponent<BotController>().isded)
        {
            attack.interactable = true;
            btnFood.SetActive(false);
            btnBaby.SetActive(false);
            btnPod.SetActive(false);
        }
        else
        {
            attack.interactable = false;
            btnFood.SetActive(false);
            btnBaby.SetActive(false);
            btnPod.SetActive(false);
        }
    }
    /// <summary>
    /// Counts both timers down to zero and forces animstate 2 while an attack is running. States 0,
    /// 1 and 2 map to playback speeds 0.2, 1 and 1.5. State 3, eating, leaves the speeds as they
    /// were.
    /// </summary>
    public void AnimUpdate()
    {
        eatf -= Time.deltaTime;
        if (eatf < 0)
            eatf = 0;

        attackf -= Time.deltaTime;
        if (attackf < 0)
            attackf = 0;
        else
            animstate = 2;

        if (animstate == 0)
        {
            foreach (AnimationState a in anim)
                a.speed = 0.2f;
        }
        else if (animstate == 1)
        {
            foreach (AnimationState a in anim)
                a.speed = 1f;
        }
        else if (animstate == 2)
        {
            foreach (AnimationState a in anim)
                a.speed = 1.5f;
        }
    }
    /// <summary>
    /// Runs through the OnMissionComplited subscription made in Init and stores the bar values in
    /// playerInfo before gm.Win.
    /// </summary>
    public  void WINWIN()
    {
        gm.playerInfo.PHEALTH = barHealth.pcur;
        gm.playerInfo.PENERGY = barEnergy.pcur;
        gm.playerInfo.PFOOD = barFood.pcur;
        SoundPlay("soundWin");
        gm.Win();
    }
    /// <summary>
    /// Within ±0.5 of the slider's value, only eases the whale's pitch toward level at a Slerp
    /// factor of 5 × deltaTime and moves nothing. Otherwise it moves along local y at 10 units/s
    /// toward the target; for example, y 30 with the slider at 35 gives k = +10.
    /// </summary>
    public void ChangeWhaleHeight()
    {
        Transform pt = player.transform;
        
        if (pt.position.y > height_slider.value - 0.5f && pt.position.y < height_slider.value + 0.5f)
        {
            if (whale.transform.rotation.eulerAngles.x > 1 || whale.transform.rotation.eulerAngles.x < -1)
            {

                Quaternion target = Quaternion.LookRotation(new Vector3(whale.transform.forward.x, 0, whale.transform.forward.z));

                // Слегка поворачиваем объект в сторону цели
                Quaternion slerpTarget = Quaternion.Slerp(whale.transform.rotation, target, Time.deltaTime * 5);

                // Применяем изменения поворота объекта
                whale.transform.rotation = slerpTarget;
            }

            return;
        }

        float k = 10f;
        if (pt.position.y > height_slider.value)
        {
            k = -10;
        }

        float i = k * Time.deltaTime;

        // Below the surface band, the whale also tilts in the direction of the climb or dive, but
        // only while its pitch lies within 10 degrees of level (eulerAngles.x runs from 0 to 360,
        // so the check is below 10 or above 350).
        if (player.transform.position.y < h - 2)
        {
            if (whale.transform.rotation.eulerAngles.x < 10 || whale.transform.rotation.eulerAngles.x > 350)
                whale.transform.Rotate(new Vector3(-i * turnSpeed, 0, 0));
        }

        pt.Translate(0, i, 0);
    }

    void FixedUpdate()
    {
        if (gm.gameState != GameManager.GameState.Play)
            return;
        if (eatf == 0 && attackf == 0)
        {
            if (gm.JoyPos.y > 0)
            {
                animstate = 1;
                // Example: energy 68 gives 68/17 + 4 = 8, times 4 × a full stick of 1, which is 32
                // units/s; the speed drops toward 16 as energy nears 0.
                runSpeed = energyCurrent / 17f + 4f; //чем меньше баллов энергии, тем меньше скорость
                runSpeed *= 4 * gm.JoyPos.y;
                player.transform.Translate(transform.forward * runSpeed * Time.deltaTime);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (gm.gameState != GameManager.GameState.Play)
            return;
        ChangeWhaleHeight();
        if (gm.JoyPos.x != 0 || gm.JoyPos.y != 0)
        {
            RotatePlayer();
        }
        // Each branch steps pitch by 0.11 × turnSpeed per frame back toward the 10 and 350 degree
        // limits, so steeper angles level off over several frames.
        if (whale.transform.rotation.eulerAngles.x >= 10)
            if (whale.transform.rotation.eulerAngles.x <= 180)
                whale.transform.Rotate(new Vector3(-1 * turnSpeed * 0.11f, 0, 0));

        if (whale.transform.rotation.eulerAngles.x > 180)
            if (whale.transform.rotation.eulerAngles.x <= 350)
                whale.transform.Rotate(new Vector3(1 * turnSpeed * 0.11f, 0, 0));

        // The jump button is enabled only at a height of 39 or more.
        jump.interactable = player.transform.position.y >= 39;

        // Energy rises 1 for every 3 seconds spent with the joystick centred, capped at the bar
        // maximum.
        if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
            idleTime += Time.deltaTime;
        if (idleTime > 3)
        {
            energyCurrent = Mathf.Min(energyCurrent + 1, barEnergy.pmax);
            idleTime = 0;
        }

        // Below h - 2, air loses 1 every 0.4 s, so a full 100 lasts about 40 s. At 0 air, health
        // falls by 1 every frame, plus a rare extra point. Above that depth, air refills by 1 per
        // frame up to 100.
        if (player.transform.position.y < h - 2)
        {
            airc += Time.deltaTime;
            if (airc > 0.4f)
            {
                airc = 0;
                airCurrent--;
                if (airCurrent <=0)
                    if (Random.Range(1, 250) == 3)
                    {
                        healthCurrent--;
                    }
            }
                
            if(airCurrent <= 0)
            {
                airCurrent = 0;
                healthCurrent--;
            }
        }
        else
        {
            airCurrent++;
            if (airCurrent >= 100)
                airCurrent = 100;
        }
        barAir.SetCurrent(airCurrent);

        // Food falls by 1 every 6 s; once it reaches 0, each tick costs 4 health instead.
        t += Time.deltaTime;
        if (t > 6)
        {
            t = 0;
            foodCurrent--;
            if (foodCurrent <= 0)
            {
                healthCurrent = healthCurrent - 4;
                foodCurrent = 0;
            }
        }

        barHealth.SetCurrent(healthCurrent);
        barEnergy.SetCurrent(energyCurrent);
        barFood.SetCurrent(foodCurrent);
        AnimUpdate();
        CatEvents();

        if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
        {
             GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0f);
        }
        else
        {
             GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0.10f);
        }
        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0)
            animstate = 0;

        // Outside a jump, gravity is on only above the surface height h, so the whale drops back
        // into the water and floats freely below it.
        if (!jumping)
        {
            if (player.transform.position.y > h)
            {
                Debug.Log("RBon");
                player.GetComponent<Rigidbody>().useGravity = true;
            }
            else
                player.GetComponent<Rigidbody>().useGravity = false;
        }

        if (airCurrent < 15)
        {
            // The fade restarts only when the overlay is nearly transparent (alpha ≤ 0.05), so a
            // fade already running is not restarted.
            if (fader.GetComponent<Image>().color.a <= 0.05f)
            {
                fader.GetComponent<FadeRed>().speed = 1.1f;
                fader.GetComponent<FadeRed>().StartFade();
                barAir.StartFade();
            }
        }
        else
        {
            fader.GetComponent<FadeRed>().speed = 0.3f;
            barAir.StopFade();
        }


        // On death, stats are reset to 25 in playerInfo before gm.Lose; the out-of-air notice is
        // shown when air is at 1 or less.
        if (healthCurrent <= 0)
        {
            // initial stats
            gm.playerInfo.PHEALTH = 25;
            gm.playerInfo.PENERGY = 25;
            gm.playerInfo.PFOOD = 25;

            healthCurrent = 25;
            foodCurrent = 25;
            energyCurrent = 25;
             if (airCurrent <= 1)
                 TextOOO.SetActive(true);
            gm.Lose();
        }
    }
    /// <summary>
    /// Looked up by name in Init and used for the low-air red flash.
    /// </summary>
    GameObject fader;
}

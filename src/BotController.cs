/*
 * Drives an animal NPC through random wandering, aggression once damaged, chasing and biting the
 * player, and a death that pays gold. Every tenth frame, Update may pick a new wander state. When
 * the NPC is aggressive, Update calls AttackState, which steers toward the player, sets speed by
 * distance and deals damage on a cooldown. Health goes through the healthCurrent property, whose
 * setter raises OnDeath and starts the death coroutine at zero. Bears use a legacy Animation
 * component and sharks an Animator, and nothing runs outside Play state or after death.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BotController : MonoBehaviour
{
    /// <summary>
    /// Wander state: 0 stands still, while 1 and 2 turn at turnSpeed and move forward at runSpeed
    /// times 6 or 4.
    /// </summary>
    public int state = 0;
    public NPCType type;
    public float runSpeed;
    public float turnSpeed;
    public int _healthCurrent;
    public int healthMax;
    public bool isded = false;
    public GameObject head;
    public bool baby_created = false;

    public event Action<NPCType> OnDeath;


	// ATTACK
	public float attack_delay_max = 1.0f;
    private float attack_delay;
    public float damage = 2.0f;
    public float attack_range = 21.0f;

    /// <summary>
    /// Seconds the body stays before it is destroyed.
    /// </summary>
    private float dedtimer = 25;


    private Animation anim;
    public bool agressive;
    bool rt = false;
    public bool autoaim;

    public bool shark;
    public Animator sharkanim;

    Vector3 tv;
    Quaternion tq;

    public bool male;

    public void Start()
    {
        if (shark)
        {
            sharkanim.Play("swim");
        }
        // Goes through the setter, so health starts full and isded stays false when healthMax is
        // positive.
        healthCurrent = healthMax;
        if (type == NPCType.bear)
        {
            anim = gameObject.GetComponent<Animation>();
            anim.Play("idle4Legs");
        }
        male = UnityEngine.Random.value > 0.5f;
    }

    void ChangeState(int a)
    {
        state = a;
        if (a == 0) { }
        else if (a == 1)
        {
            // Both moving states pick a fresh turn rate between -20 and 20 degrees per second.
            turnSpeed = UnityEngine.Random.Range(-20f, 20f);
        }
        else if (a == 2)
        {
            turnSpeed = UnityEngine.Random.Range(-20f, 20f);
        }
    }



    public int healthCurrent
    {
        set
        {
            // Once dead, further changes are ignored, so this setter raises OnDeath and starts the
            // death coroutine at most once.
            if (isded)
                return;
            _healthCurrent = value;
            if (_healthCurrent <= 0)
            {
                isded = true;


                if (OnDeath != null)
                {
                    OnDeath(type);
                }

                // Cuts off a running bear hit animation before the death sequence starts.
                StopAllCoroutines();
                StartCoroutine("death");



                return;
            }

            // trigger anim
            if (type == NPCType.bear)
            {
                if (anim == null)
                {
                    anim = gameObject.GetComponent<Animation>();
                }
                // Restarting here means a new hit replaces the previous hit animation instead of
                // two coroutines playing at once.
                StopAllCoroutines();
                StartCoroutine(bear_anim_state_machine("4LegsGetHit"));
            }
        }

        get
        {
            return _healthCurrent;
        }
    }

    IEnumerator bear_anim_state_machine(string anim_name)
    {
        anim.Play(anim_name);
        // Waits for the clip's length, then returns to idle.
        yield return new WaitForSeconds(anim[anim_name].length);
        anim.Play("idle4Legs");
    }

    IEnumerator death()
    {
        switch (type)
        {
            case NPCType.bear:
                // Gold per type: bear 60, fish 20, orca 45, shark 35; other types give none.
                StaticData.AddGold(60);
                break;

            case NPCType.fish:
                StaticData.AddGold(20);
                break;

            case NPCType.orca:
                StaticData.AddGold(45);
                break;

            case NPCType.shark:
                StaticData.AddGold(35);
                break;
        }


        if (type == NPCType.shark) {
            sharkanim.Play("Death");
            GameObject.Find("soundEnemyHit").GetComponent<AudioSource>().Play();
        }

        if (type == NPCType.bear) {
            anim.Play("4LegsDeath");
            GameObject.Find("soundBearDie").GetComponent<AudioSource>().Play();
        } else {
            // Bodies other than bears are flipped upside down around z.
            transform.Rotate(0, 0, 180);
        }


        yield return new WaitForSeconds(dedtimer);
        Destroy(this.gameObject);
    }

    void Update()
    {
        if (GameManager.Instance.gameState != GameManager.GameState.Play || isded)
        {
            return;
        }

        if (healthCurrent < healthMax)
        {
            // Aggression is never cleared here, so a bot stays hostile after any damage.
            agressive = true;
        }

        if (type != NPCType.bear)
        {
            if (state == 1)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
                transform.position = transform.position + transform.forward * runSpeed * 6f * Time.deltaTime;
            }
            if (state == 2)
            {
                transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
                transform.position = transform.position + transform.forward * runSpeed * 4f * Time.deltaTime;
            }

            if (Time.frameCount % 10 == 0)
            {
                // Roll is 0 to 79, so states 0, 1 and 2 each have a 1 in 80 chance per check, and
                // a bot usually keeps its state for many checks.
                int roll = UnityEngine.Random.Range(0, 80);
                if (roll == 0)
                {
                    ChangeState(0);
                }
                if (roll == 1)
                {
                    ChangeState(1);
                }

                if (roll == 2)
                {
                    ChangeState(2);
                }
            }

            if (type == NPCType.shark)
            {
                float distance = Vector3.Distance(GameManager.Instance.PL.transform.position, this.transform.position);
                // Sharks attack only within 80 units; otherwise their speed drops back to 1.
                if (distance < 80 && agressive)
                {
                    AttackState(distance);
                }
                else
                {
                    runSpeed = 1;
                }

            }
            else
            {
                if (agressive)
                {
                    AttackState(Vector3.Distance(GameManager.Instance.PL.transform.position, this.transform.position));
                }
            }
        }
        else
        {
            if (agressive)
            {
                AttackState(Vector3.Distance(GameManager.Instance.PL.transform.position, this.transform.position));
            }
        }

    }


    private void AttackState(float distance)
    {
        runSpeed = 2.5f;

        // Reapplies the yaw stored on the last call, dropping any pitch or roll.
        transform.rotation = Quaternion.Euler(new Vector3(0, tq.eulerAngles.y, 0));

        float dx = transform.position.x - GameManager.Instance.PL.transform.position.x;
        float dz = transform.position.z - GameManager.Instance.PL.transform.position.z;
        float dy = Mathf.Abs(transform.position.y - GameManager.Instance.PL.transform.position.y);
        // Turns toward the player only when their heights differ by less than 4 and the squared
        // horizontal distance is over 6 (about 2.45 units), so the bot does not spin when right on
        // top of the player.
        if (dy < 4 && dx * dx + dz * dz > 6)
        {
            transform.rotation = Quaternion.LookRotation((GameManager.Instance.PL.transform.position - gameObject.transform.position), Vector3.up);
        }

        tq = this.transform.rotation;
        // Keeps only the yaw, so the bot stays level even when the player is above or below it.
        transform.rotation = Quaternion.Euler(new Vector3(0, tq.eulerAngles.y, 0));



        if (type != NPCType.bear)
        {
            // BODY BALANCING

            if (transform.position.y < GameManager.Instance.PL.transform.position.y - 1)
            {
                // Bots other than bears drift vertically toward the player's height at 2 units per
                // second when more than 1 unit above or below.
                GetComponent<Rigidbody>().position = GetComponent<Rigidbody>().position + Vector3.up * 2 * Time.deltaTime;
            }
            if (transform.position.y > GameManager.Instance.PL.transform.position.y + 1)
            {
                GetComponent<Rigidbody>().position = GetComponent<Rigidbody>().position - Vector3.up * 2 * Time.deltaTime;
            }
        }

        if (attack_delay <= 0)
        {
			// The cooldown restarts whether or not the bite lands, so hits come at most once per
			// attack_delay_max seconds.
			attack_delay = attack_delay_max;

            int roll = UnityEngine.Random.Range(0, 8);

			float h = Vector3.Distance(GameManager.Instance.PL.transform.position, this.head.transform.position);

            // Reach is measured from the head object, not the body.
            if (h < attack_range) {
				PlayerController.Instance.healthCurrent -= 3;
                GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();

                GameObject.Find(type != NPCType.bear ? "soundEnemyHit" : "soundBearHit").GetComponent<AudioSource>().Play();
                PlayerController.Instance.on_hit.Play();
                if (this.type == NPCType.bear) {
                    StartCoroutine(bear_anim_state_machine("4LegsBiteAttack"));
                }

                // State 7 matches neither wander branch in Update, so the bot stops wandering
                // until a later roll changes its state.
                ChangeState(7);
            }
        }
        else
        {
			// The cooldown counts down only while AttackState runs.
			attack_delay -= Time.deltaTime;
        }

        // Speed by distance: 2.5 beyond 20 units, 0.5 from 7 to 20 units, and 0 under 7.
        if (distance < 20)
        {
            runSpeed = 0.5f;
        }


        if (distance < 7)
        {
            runSpeed = 0;
        }


    }



    /// <summary>
    /// Only fish can be eaten: they give 20 gold, raise OnDeath and are removed at once, skipping
    /// the death coroutine.
    /// </summary>
    public void TryEat()
    {
        if (type == NPCType.fish)
        {
            StaticData.AddGold(20);
            this.OnDeath(type);
            Destroy(gameObject);
        }
    }

}

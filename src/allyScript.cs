/*
 * Drives a companion creature that either escorts the player or wanders near its spawn point. The
 * player's PlayerTriggerCollider reports what it touches, and an aggressive, living BotController
 * found there becomes the enemy if none is held. Allies chase the enemy, chip its health when
 * close, and otherwise follow the player. Non-allies switch between standing and wandering on rare
 * random rolls.
 */
using UnityEngine;


public class allyScript : MonoBehaviour {

	public bool isAlly;
	public bool needFight;
	public int lvlNeed;
	public float follow_dist = 20f;
	public float turnSpeed;
	private bool changeRot;
	private bool changeStand;
	private bool changeWalkRot;
	private GameObject pl;
	private GameObject enemy;
	private PlayerTriggerCollider PTC;
	public int damage;
	private Vector3 startPos;
	public string[] stayAnims;
	public bool iFuckedWithYou;
	public bool iAmYourChild;

	void Start () {
		pl = GameObject.Find("Player");
		PTC = FindObjectOfType<PlayerTriggerCollider>();
		startPos = transform.position;

		// The integer Random.Range excludes its upper bound, so roll is 0 or 1 and about half of
		// these creatures start out wandering.
		int roll = Random.Range(0, 2);
		if (roll==0) {
			changeStand = false;
		}
		if (roll == 1) {
			changeStand = true;
		}
		// iAmYourChild shrinks the creature to 0.6 scale.
		if (iAmYourChild == true) {
			iFuckedWithYou = true;
			transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
	}
	
	void Update () {

		BotController touched = null;
		
		if (PTC.colobj != null) {
			touched = PTC.colobj.GetComponent<BotController>();
		}
		if (touched != null) {
			if (touched.agressive && touched.isded == false && enemy == null) {
				enemy = touched.gameObject;
			}
		}
		if (touched != null) {
			// A dead touched bot clears the enemy even when it is not the one being fought.
			if (touched.isded == true) {
				enemy = null;
			}
		}

		
		// Keeps only yaw so the creature stays upright.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		if (isAlly) {
			if (enemy != null) {

				if (enemy.GetComponent<BotController>().agressive && enemy.GetComponent<BotController>().healthCurrent>0) {
					transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);
					// Beyond 20 units it closes at 2.1*6 = 12.6 units per second; within 20 it
					// deals damage on about one frame in 50, since Random.Range(0, 50) gives 0 to
					// 49.
					if (Vector3.Distance(transform.position, enemy.transform.position) > 20) {
					    transform.position += transform.forward * 2.1f * 6f * Time.deltaTime;
					} else {
						int a = Random.Range(0, 50);
						if (a == 0) {
							enemy.GetComponent<BotController>().healthCurrent -= damage;
						}
					}
				} else {
					// An enemy that is no longer aggressive or has no health left is dropped, and
					// the creature heads back to the player at 10.2 units per second.
					enemy = null;
					transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
					if (Vector3.Distance(transform.position, pl.transform.position) > follow_dist) {
					    transform.position += transform.forward * 1.7f * 6f * Time.deltaTime;
					}
				}

			} else {

				transform.rotation = Quaternion.LookRotation(pl.transform.position - transform.position, Vector3.up);
				if (Vector3.Distance(transform.position, pl.transform.position) > follow_dist) {
				    // With no enemy it follows at 12 units per second while farther away than
				    // follow_dist.
				    transform.position += transform.forward * 2f * 6f * Time.deltaTime;
				}

			}
		} else {
			// Each of these rolls gives 0 to 200, so 0 and 200 each come up about once in 201
			// frames, clearing or setting their flag.
			int b = Random.Range(0, 201);
			if (b == 0) {
				changeStand = false;
			}
			if (b == 200) {
				changeStand = true;
			}
			if (changeStand) {
				int c = Random.Range(0, 201);
				if (c==0) {
					changeRot = false;
				}
				if (c == 200) {
					changeRot = true;
				}
				int d = Random.Range(0, 201);
				if (d == 0) {
					changeWalkRot = false;
				}
				if (d == 200) {
					changeWalkRot = true;
				}
				if (changeWalkRot == true) {
					if (changeRot) {
						transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
					} else {
						transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
					}
				}
				// Wanders at one unit per second. Beyond 10 units from startPos it turns an extra
				// 2*turnSpeed degrees per second toward decreasing yaw, for as long as it stays
				// outside that radius.
				transform.position += transform.forward * Time.deltaTime;
				if (Vector3.Distance(transform.position, startPos) > 10f) {
					transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * 2f * Time.deltaTime, 0);
				}
			}
		}
	}

	void OnCollisionEnter(Collision coll) {
		if (coll.gameObject.CompareTag("ally")) {
			// Applies the reversed collision impulse as a force to push away from another ally.
			GetComponent<Rigidbody>().AddForce(coll.impulse * -1);
		}
	}

}

/*
 * Makes a bot fire bullets at the Player object, one every speed seconds with a sound, while the
 * game is in Play state and the player is within 100 units.
 */
using UnityEngine;

public class BotAttack : MonoBehaviour
{


    public GameObject bullet;
    public float speed;
    float t = 0;

    Transform playerTransform;
    GameManager gm;
    GameObject go;
    float distance;

    public AudioSource harpoon_sound;


    void Awake()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        playerTransform = GameObject.Find("Player").GetComponent<Transform>();
    }


    // Update is called once per frame
    void Update()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            distance = Vector3.Distance(transform.position, playerTransform.position);

            if (distance < 100)
            {
                // The timer starts at 0, so the first shot comes as soon as the player is in
                // range, and it only counts down while in range.
                t = t - Time.deltaTime;

                if (t < 0)
                {
                    harpoon_sound.Play();
                    t = speed;
                    go = Instantiate(bullet);
                    go.transform.position = transform.position;
                    go.transform.LookAt(playerTransform);
                    // After aiming, the bullet is moved one unit along its own up axis.
                    go.transform.Translate(0, 1, 0);

                }
            }

        }
    }
}

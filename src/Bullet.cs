/*
 * Moves a bullet forward at 100 units per second and removes it after 2 seconds. Touching the
 * object named Player costs the player 2 health, flashes the red overlay and plays a sound.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    float t = 2;
    void Update()
    {
        t = t - Time.deltaTime;
        if (t < 0)
        {
            Destroy(gameObject);
            print("miss");
        }

        transform.Translate(100 * Vector3.forward * Time.deltaTime);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name == "Player")
        {
            GameObject.Find("GameManager").GetComponent<PlayerController>().healthCurrent -= 2;
            GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
            GameObject.Find("soundWhale").GetComponent<AudioSource>().Play();
            Destroy(gameObject);
        }
    }
}

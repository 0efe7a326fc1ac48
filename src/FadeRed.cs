/*
 * Flashes a colored Image overlay that fades out over speed seconds. The fade counts down only
 * while the game is in Play state.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour
{
    public Color color;
    public bool on;
    GameManager gm;
    PlayerController pl;
    public float speed;  // full time
    float t;

    void Awake()
    {
        t = 0;
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        pl = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }


    public void StartFade()
    {
        // Every flash starts at half opacity.
        GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0.5f);
        t = speed;
        on = true;
    }


    void Update()
    {
        if (gm.gameState == GameManager.GameState.Play)
        {
            if (on)
            {
                t = t - Time.deltaTime;
                // Alpha is t / (2 * speed): with speed 1 it drops from 0.5 to 0.25 after half a
                // second and reaches 0 when the flash ends.
                GetComponent<Image>().color = new Color(color.r, color.g, color.b, t / (2 * speed));
                if (t < 0)
                {
                    GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
                    on = false;
                }
            }
        }
    }

}

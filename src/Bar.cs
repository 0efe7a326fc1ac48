/*
 * Draws a horizontal fill bar by scaling an indicator's x axis from the ratio of the current value
 * to the maximum, and can pulse the whole bar with a looping scale coroutine. SetCurrent clamps
 * the value and applies it at once, while Update reapplies the ratio every frame so direct writes
 * to pcur also show. StartFade and StopFade use the faiding flag so only one pulse runs at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{

    public int pcur;
    public int pmax;
    public Color barColor;
    public GameObject BarIndicator;
    public GameObject BarBack;
    float dx;
    bool faiding;


    private void Awake()
    {
        BarIndicator.GetComponent<Image>().color = barColor;
    }



    public void SetCurrent(int a)
    {
        if (a < 0)
        {
            pcur = 0;
        }
        else
        {
            if (a > pmax)
            {
                pcur = pmax;
            }
            else
            {
                pcur = a;
            }
        }
        // Example: pcur 30 with pmax 120 gives 0.25, a quarter-width indicator.
        dx = ((float)pcur / pmax);
        if (dx > 1)
        {
            dx = 1;
        }
        else if (dx < 0)
        {
            dx = 0;
        }
        this.BarIndicator.transform.localScale = new Vector3(dx, 1, 1);
    }

    public void SetMax(int a)
    {
        // A zero or negative maximum is ignored and the previous one is kept.
        if (a > 0)
        {
            pmax = a;
        }
    }


    void Update()
    {
        dx = ((float)pcur / pmax);
        if (dx > 1)
        {
            dx = 1;
        }
        else if (dx < 0)
        {
            dx = 0;
        }
        this.BarIndicator.transform.localScale = new Vector3(dx, 1, 1);


    }


    public void StartFade()
    {
        if (faiding)
        {
            return;
        }
        StartCoroutine("fade");
        faiding = true;
    }

    public void StopFade()
    {
        if (!faiding)
        {
            return;
        }
        StopCoroutine("fade");
        faiding = false;
        // Restores the size that the pulse changed.
        transform.localScale = Vector3.one;
    }

    IEnumerator fade()
    {
        Transform tr = transform;
        Vector3 c = Vector3.zero;
        float a;
        while (true)
        {
            // PingPong over 0.5, plus 1, swings the scale between 1 and 1.5; z is set to 0.
            a = Mathf.PingPong(Time.time, 0.5f) + 1;
            c.Set(a, a, 0);
            tr.localScale = c;
            yield return null;
        }
    }

}

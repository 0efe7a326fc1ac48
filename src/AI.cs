/*
 * Moves the object forward every frame at speed and, once direct_time seconds of straight travel
 * have built up, starts a coroutine that turns it 180 degrees and sets curNode to the next node
 * taken from the current Waypoint. The starting node is the object tagged "Node" that is nearest
 * when Start runs. The rotating flag is shared between Update and the turning coroutine and stops
 * the straight-travel clock while a turn is running. The animator integer "switch" is set only
 * when speed equals exactly 0 or exactly 2.
 */
using System;
using System.Collections;
using UnityEngine;

public class AI : MonoBehaviour
{
    public GameObject[] possibleNodes;
    public GameObject curNode;
    public GameObject preNode;
    private GameObject newNode;
    public bool doesActions;
    public bool dontBackTrack;
    public string Action = "Idle_Combat_Shoulders";
    public bool animanim;
    private Animator animator;
    public string Walk = "Move_Walk225";
    public string Run = "Move_Sprint450";
    public bool male;
    public float speed = 0.04f;
    public float damping = 6f;
    public bool doesAnimations = true;

    public bool forward;
    public GameObject ragdoll;
    public int ship;
    public float direct_time;
    float direct_time_cur;
    bool rotating;

    private void Start()
    {

        animator = GetComponent<Animator>();
        if (male)
            animator.Play("Walk");
        curNode = FindStartNode();
    }
    private void Awake()
    {

        animator = GetComponent<Animator>();
        if (male)
            animator.Play("Walk");
    }

    /// <summary>
    /// Turns 0.1 degrees per frame, so a full turn takes 1800 frames, about 30 seconds at 60 fps;
    /// the duration depends on frame rate, not time.
    /// </summary>
    IEnumerator rotate180()
    {
        float turned = 0;

        // StartCoroutine runs this body up to the first yield right away, so Update sees rotating
        // as true on the same frame and pauses the clock.
        rotating = true;
        while (turned < 180)
        {
            turned += 0.1f;
            transform.Rotate(0, 0.1f, 0);
            yield return null;
        }
        rotating = false;
    }
    public void Update()
    {
        if (animanim)
        {
            if(!male)
                GetComponent<Animation>().Play("swim");
        }
        if (doesAnimations)
        {
            // Exact float comparisons: the default speed of 0.04 matches neither branch, so the
            // animator parameter changes only when speed is set to exactly 0 or 2, as DoAction
            // does.
            if (speed == 0)
            {
                if(Action != null)
                    animator.SetInteger("switch", 0);
            }
            else if (speed == 2)
            {
                if(Walk != null)
                    animator.SetInteger("switch", 1);
            }
            else if (speed >= 6)
            {
            }
        }
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
        if (!rotating)
            direct_time_cur += Time.deltaTime;

        // The clock is zeroed before the turn starts, so the next turn comes direct_time seconds
        // after this one ends, because the clock does not advance while rotating.
        if (direct_time_cur > direct_time)
        {
            direct_time_cur = 0;
            StartCoroutine("rotate180");
            curNode = FindNewNode();
        }
    }

    public GameObject FindNewNode()
    {
        newNode = curNode.GetComponent<Waypoint>().possibleNodes[0]; // choose the first possible node to move toward
        preNode = curNode;
        return newNode;
    }

    /// <summary>
    /// Compares squared distances, so no square root is needed; the nearest node is the same either
    /// way.
    /// </summary>
    public GameObject FindStartNode()
    {
        // When no object carries the "Node" tag, the loop never runs and this object's own
        // gameObject is returned.
        GameObject closest = gameObject;
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Node");
        float distance = float.PositiveInfinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = (go.transform.position - position);
            float current = diff.sqrMagnitude;
            if (current < distance)
            {
                closest = go;
                distance = current;
            }
        }
        return closest;
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// Holds the agent still for 3 to 11 whole seconds, since the integer Range overload excludes
    /// its upper bound, then sets speed to the value that selects the walk animation.
    /// </summary>
    private IEnumerator DoAction()
    {
        this.speed = 0f;
        yield return new WaitForSeconds(UnityEngine.Random.Range(3, 12));
        this.speed = 2f;
    }
}

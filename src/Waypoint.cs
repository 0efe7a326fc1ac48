/*
 * Hides the node's renderer at Awake and, for traffic nodes, copies the linked TrafficLight's
 * redLight state every 5 s. Unless manual is set, it fills possibleNodes by raycasting out to
 * searchRange along the node's own axes. Slot 0 is forward, 1 is back, 2 is right and 3 is left;
 * slots 4 and 5 are up and down and are cast only when VertNode is set. AI.FindNewNode reads slot
 * 0 as the next destination.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
    public bool manual;
    public GameObject[] possibleNodes;
    public bool actionNode;
    public bool VertNode;
    public float searchRange = 10f;
    public bool noCollisions = true;
    public bool trafficNode;
    public GameObject trafficLight;
    public bool redLight;

    /// <summary>
    /// Polling starts 1 s after Awake and repeats every 5 s, so redLight can lag the light by up to
    /// 5 s.
    /// </summary>
    private void TrafficLightCheck()
    {
        if (this.trafficLight.GetComponent<TrafficLight>().redLight)
            this.redLight = true;
        if (!this.trafficLight.GetComponent<TrafficLight>().redLight)
            this.redLight = false;
    }

    private void Awake()
    {
        this.gameObject.GetComponent<Renderer>().enabled = false;
        if (this.trafficNode)
            this.InvokeRepeating("TrafficLightCheck", 1f, 5f);
        if (!this.manual)
        {
            Vector3 forward = this.transform.TransformDirection(Vector3.forward);
            Vector3 right = this.transform.TransformDirection(Vector3.right);
            Vector3 up = this.transform.TransformDirection(Vector3.up);
            RaycastHit hitInfo = new RaycastHit();
            // A hit counts only if the first collider struck is tagged "Node", so anything closer
            // along the ray blocks the link. On a miss, or when the array is too short for the
            // slot, the value set in the inspector stays.
            if (Physics.Raycast(this.transform.position, forward, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                if (this.possibleNodes.Length > 0)
                    this.possibleNodes[0] = hitInfo.transform.gameObject;
            }
            if (Physics.Raycast(this.transform.position, -forward, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                if (this.possibleNodes.Length > 1)
                    this.possibleNodes[1] = hitInfo.transform.gameObject;
            }
            if (Physics.Raycast(this.transform.position, right, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                if (this.possibleNodes.Length > 2)
                    this.possibleNodes[2] = hitInfo.transform.gameObject;
            }
            if (Physics.Raycast(this.transform.position, -right, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
            {
                Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                if (this.possibleNodes.Length > 3)
                    this.possibleNodes[3] = hitInfo.transform.gameObject;
            }
            // Vertical links are searched only on nodes marked VertNode, and they fill slots 4 and
            // 5 only if the array has six or more entries.
            if (this.VertNode)
            {
                if (Physics.Raycast(this.transform.position, up, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
                {
                    Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                    if (this.possibleNodes.Length > 4)
                        this.possibleNodes[4] = hitInfo.transform.gameObject;
                }
                if (Physics.Raycast(this.transform.position, -up, out hitInfo, this.searchRange) && hitInfo.transform.gameObject.tag == "Node")
                {
                    Debug.DrawLine(this.transform.position, hitInfo.point, Color.red);
                    if (this.possibleNodes.Length > 5)
                        this.possibleNodes[5] = hitInfo.transform.gameObject;
                }
            }
        }
        // With noCollisions left at true, the node's Rigidbody stops detecting collisions; the
        // raycasts above run before this line.
        if (!this.noCollisions)
            return;
        GetComponent<Rigidbody>().detectCollisions = false;
    }
}

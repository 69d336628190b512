/*
 * Records the positions of one transform and replays them on another. R toggles recording, which
 * clears MyPos and then appends b's position every d seconds. A then moves a from where it stands
 * through the recorded points, taking df seconds per segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class LerpTest : MonoBehaviour
{

    public Transform a;
    public Transform b;
    public Vector3 c;
    public float t;
    public float d;
    public float df;
    public bool ok;

    public bool Record;
    public List<Vector3> MyPos;

    public int counter;
    public float LastRecordTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A) && !ok && MyPos.Count > 0)
        {
            c = a.position;
            ok = true;
            t = 0;
        }

        if (ok)
        {
            t += Time.deltaTime;

            // Example: with df 0.5, after 0.25 seconds a is halfway; Lerp clamps at 1, so a lands
            // exactly on the point once t reaches df.
            a.position = Vector3.Lerp(c, MyPos[counter], t / df);

            if (a.position == MyPos[counter])
            {
                // At the last point a stays put, and ok remains set, so A cannot restart playback.
                if (counter < MyPos.Count - 1)
                {
                    counter++;
                    t = Time.deltaTime;
                    c = a.position;
                }

            }

        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Record = !Record;
            LastRecordTime = Time.time;
            if (Record)
            {
                MyPos.Clear();
            }
        }

        if (Record)
        {
            if (Time.time - LastRecordTime >= d)
            {
                LastRecordTime = Time.time;
                MyPos.Add(b.position);
            }
        }

    }

}

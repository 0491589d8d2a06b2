/*
 * Spins the object about its local Y axis at speed degrees per second. With loop set, each step is
 * scaled by sin(Time.time), so the object sways back and forth and does not keep turning. Start
 * caches the object's Transform and RectTransform; the angles are read from one of them and
 * written back through transform.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{
    public float speed;
    public bool loop;

    private Transform trans;
    private RectTransform rectTrans;

    // Use this for initialization
    void Start()
    {
        trans = GetComponent<Transform> ();
        rectTrans = GetComponent<RectTransform> ();
    }

    // Update is called once per frame
    void Update()
    {
        if (loop == true)
        {
            _RotationLoop();
        }
        else
        {
            // For example, a speed of 90 at 60 fps adds 1.5 degrees per frame.
            float step = speed * Time.deltaTime;

            if (trans != null)
            {
                transform.localEulerAngles = new Vector3 (trans.localEulerAngles.x, trans.localEulerAngles.y + step, 
                    trans.localEulerAngles.z);
            }
            else if (rectTrans != null)
            {
                transform.localEulerAngles = new Vector3 (rectTrans.localEulerAngles.x, rectTrans.localEulerAngles.y + step, 
                    rectTrans.localEulerAngles.z);
            }
        }
    }

    void _RotationLoop()
    {
        // The sine factor swings between -1 and 1 about every 6.28 seconds, reversing the
        // direction of the spin.
        float step = speed * Time.deltaTime;

        if (rectTrans != null)
        {
            // ROTATION AROUND Y
            transform.localEulerAngles = new Vector3(rectTrans.localEulerAngles.x, rectTrans.localEulerAngles.y + step * 
                Mathf.Sin (Time.time),
                rectTrans.localEulerAngles.z);
        }
        else if (trans != null)
        {
            // ROTATION AROUND Y
            transform.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y + step * Mathf.Sin (Time.time), 
                trans.localEulerAngles.z);
        }
    }
}

/*
 * Lets the mouse user push scene objects. A right-click raycast from the main camera finds a
 * point, and every CPushable gathered at Start within 2 units of it is pushed away with strength
 * m_fSwolness. A cooldown then blocks further pushes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGod : MonoBehaviour
{
    [SerializeField]
    List<CPushable> m_Pushables;
    /// <summary>
    /// Seconds since the last successful push; it starts at 0, so the first push is possible only
    /// after m_fCoolDownTime seconds.
    /// </summary>
    float m_fPushCoolDownTimer;

    public float m_fSwolness = 1.0f;
    public float m_fCoolDownTime = 1.0f;

    // Use this for initialization
    void Start ()
    {
        for(int i = 0; i < FindObjectsOfType<CPushable>().Length; ++i)
        {
            m_Pushables.Add(FindObjectsOfType<CPushable>()[i]);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_fPushCoolDownTimer >= m_fCoolDownTime)
        {
            CheckPush();
        }

        m_fPushCoolDownTimer += Time.deltaTime;
	}

    void CheckPush()
    {
        //if mouse is pressed
        if (Input.GetMouseButtonDown(1))
        {
            Ray _MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if (Physics.Raycast(_MouseRay, out hit))
            {
                GodPush(hit.point);
                // Reset only when the ray hits something, so a click that hits nothing leaves the
                // cooldown open.
                m_fPushCoolDownTimer = 0.0f;
            }
        }
    }

    void GodPush(Vector3 Impact_Point)
    {
        foreach(CPushable Pushy in m_Pushables)
        {
            if(Vector3.Distance( Pushy.transform.position, Impact_Point) < 2.0f)
            {
                Pushy.Pushed(Impact_Point, m_fSwolness);
            }
        }
    }
}

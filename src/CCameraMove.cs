/*
 * Slides this object from m_vStart toward m_vEnd and shrinks the z size of the Conts collider from
 * BoxStart toward BoxEnd at the same rate. Reset rewinds both and pauses, and Play or SetSpeed
 * starts the motion again.
 */
using UnityEngine;

public class CCameraMove : MonoBehaviour
{
    public Vector3 m_vStart;
    public Vector3 m_vEnd;
    /// <summary>
    /// Units per second for both the move and the collider shrink; zero means paused, and Update
    /// checks for it to skip DoMath.
    /// </summary>
    float m_fSpeed = 1.0f;
    public float m_fSETSPEED = 1.0f;
    public BoxCollider Conts;
    public float BoxStart = 40.0f;
    public float BoxEnd = 20.0f;

    // Use this for initialization
    void Start ()
    {
        Reset();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_fSpeed == 0.0f)
        {
            return;
        }

        DoMath();
	}

    public void Reset()
    {
        transform.position = m_vStart;

        Vector3 vSize = Conts.size;
        vSize.z = BoxStart;
        Conts.size = vSize;

        Pause();
    }

    public void Play()
    {
        m_fSpeed = m_fSETSPEED;
    }

    public void Pause()
    {
        m_fSpeed = 0;
    }

    public void SetSpeed(float OneTickSpeed)
    {
        m_fSpeed = OneTickSpeed;
    }

    public void DoMath()
    {
        transform.position = Vector3.MoveTowards(transform.position, m_vEnd, m_fSpeed * Time.deltaTime);

        Vector3 vSize = Conts.size;
        // Example: speed 2 and a 0.02 s frame shrink z by 0.04; MoveTowards stops exactly at
        // BoxEnd rather than overshooting.
        vSize.z = Mathf.MoveTowards(vSize.z, BoxEnd, m_fSpeed * Time.deltaTime);
        Conts.size = vSize;
    }
}

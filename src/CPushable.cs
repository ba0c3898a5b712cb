using UnityEngine;

public class CPushable : MonoBehaviour
{
    public Rigidbody RigidBod;
    public Vector3 m_Force;
    public float m_fForceStrength;

    public AudioClip m_AClip;
    public AudioSource m_ASource;
    public AudioSource m_AFootSource;

    public float m_fSpeed = 1.0f;
    public float m_fMAXSPEED = 10.0f;
    public float m_fSLOWDOWNRATE = 0.1f;

    // Use this for initialization
    void Start ()
    {
        RigidBod = GetComponent<Rigidbody>();
        RigidBod.maxAngularVelocity = 1.0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        HandleMovement();
    }

    public virtual void Pushed(Vector3 location, float strength)
    {
        //do not take out this code, it is important for knowing how to push physics object

        //Get the magnitude relative to the object
        //vector2 = object1 - object2

        location.y = transform.position.y;

        Vector3 push = transform.position - location;

        push.Normalize();

        push = push * (strength * 100.0f);

        RigidBod.AddForce(push, ForceMode.Force);
    }

    public void PlaySound()
    {
        if(m_ASource == null)
        {
            return;
        }

        m_ASource.clip = m_AClip;
        m_ASource.Play();
    }

    void HandleMovement()
    {
        CheckVel();
    }

    protected void CheckVel()
    {
        float cur = RigidBod.velocity.magnitude;

        if (cur > m_fMAXSPEED)
        {
            RigidBod.velocity = RigidBod.velocity.normalized * (cur - m_fSLOWDOWNRATE * Time.deltaTime);
            cur = RigidBod.velocity.magnitude;

            if (cur <= m_fMAXSPEED)
            {
                RigidBod.velocity = RigidBod.velocity.normalized * m_fMAXSPEED;
            }
        }
    }

    void Move(Vector3 Dir)
    {
        RigidBod.AddForce(Dir * m_fSpeed, ForceMode.Acceleration);
    }
}

/*
 * A player-controlled CPushable: Move and Dash apply forces to the Rigidbody, and collisions with
 * other pushables briefly block movement and play a hit or grunt sound. IKilledMyself scores a
 * point and switches to a cutscene view. Two timers advanced in Update gate input:
 * m_fInputCoolDown against m_INPUTCD for Move, and m_fDashCoolDown against a fixed 2 seconds for
 * Dash.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPlayer : CPushable
{
    List<CPushable> m_Pushables = new List<CPushable>();

    [SerializeField]
    private AudioClip m_Clip1;
    [SerializeField]
    private AudioClip m_Death;
    [SerializeField]
    private AudioClip m_Death2;
    [SerializeField]
    private AudioClip m_Death3;
    [SerializeField]
    private AudioClip m_Grunt;
    [SerializeField]
    private AudioClip m_Grunt2;
    [SerializeField]
    private AudioClip m_Grunt3;
    [SerializeField]
    private AudioClip m_Grunt4;
    [SerializeField]
    private AudioClip m_PlayerHit;
    [SerializeField]
    private AudioClip m_FootStep;
    

    Transform m_AnimationTransform;
    Animator m_Animator;

    public float m_fDashSpeed = 10.0f;
    public int m_Points = 0;
    public float m_INPUTCD = 0.25f;
    float m_fDashCoolDown = 0;
    /// <summary>
    /// Starts above the default m_INPUTCD, so Move works from the first frame; it is set to 0 on
    /// any pushable collision or by StartInputCD.
    /// </summary>
    float m_fInputCoolDown = 2;

    Camera CutSceneCam;


    // Use this for initialization
    void Start ()
    {
        CutSceneCam = GameObject.Find("CutSceneCamera").GetComponent<Camera>();

        m_AFootSource.clip = m_FootStep;
        // The first child carries the Animator, so rotations and animation triggers go to it
        // rather than to the physics root.
        m_AnimationTransform = gameObject.transform.GetChild(0);
        m_Animator = m_AnimationTransform.GetComponent<Animator>();

        //Pretty Sad This needs to be here but i had to all turn into a child
        RigidBod = GetComponent<Rigidbody>();
        RigidBod.maxAngularVelocity = 1.0f;

        // Collects every CPlayer in the scene, this one included, as targets for PushPlayers.
        for(int i = 0; i < FindObjectsOfType<CPlayer>().Length; ++i)
        {
            m_Pushables.Add(FindObjectsOfType<CPlayer>()[i]);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(!collision.gameObject.GetComponent<CPushable>())
        {
            return;
        }

        // Blocks Move for m_INPUTCD seconds (0.25 by default) after touching any pushable.
        m_fInputCoolDown = 0;
        m_Animator.SetTrigger("Front");

        if (collision.gameObject.GetComponent<CPlayer>())
        {
            ReactToPlayer();
        }
        else if(collision.gameObject.tag == "Rock")
        {
            ReactToBoulder();
        }
    }

    private void ReactToPlayer()
    {
        m_ASource.clip = m_PlayerHit;
        m_ASource.Play();
    }

    private void ReactToBoulder()
    {
        PlayRandomGrunt();
    }

    public void PlayDeath()
    {
        // Range with int bounds excludes the upper bound, so nDeath is 0, 1 or 2, and each value
        // picks one death clip.
        int nDeath = UnityEngine.Random.Range(0, 3);
        Debug.Log("Random grunt" + nDeath);

        if (nDeath == 0)
        {
            m_ASource.clip = m_Death;
        }
        if (nDeath == 1)
        {
            m_ASource.clip = m_Death2;
        }
        if (nDeath == 2)
        {
            m_ASource.clip = m_Death3;
        }
        m_ASource.Play();
    }



    void PlayRandomGrunt()
    {
        int nGrunt = UnityEngine.Random.Range(0, 4);

        Debug.Log("PLAY GRUNT");
        // Leaves any sound already playing on m_ASource, such as a hit or dash clip, to finish
        // instead of cutting it off with a grunt.
        if (m_ASource.isPlaying == true)
        {
            return;
        }

        Debug.Log("PLAY GRUNT2");

        if (nGrunt == 0)
        {
            m_ASource.clip = m_Grunt;
        }
        if (nGrunt == 1)
        {
            m_ASource.clip = m_Grunt2;
        }
        if (nGrunt == 2)
        {
            m_ASource.clip = m_Grunt3;
        }
        if (nGrunt == 3)
        {
            m_ASource.clip = m_Grunt4;
        }

        m_ASource.Play();
    }

	// Update is called once per frame
	void Update ()
    {
        CheckVel();
        m_fDashCoolDown += Time.deltaTime;
        m_fInputCoolDown += Time.deltaTime;
	}

    public override void Pushed(Vector3 location, float strength)
    {
        // Flattening the source to this object's height makes the push purely horizontal. Example:
        // source (0,5,0) and player (3,0,4) give direction (0.6,0,0.8), and strength 10 yields a
        // velocity change of (6,0,8).
        location.y = transform.position.y;
        Vector3 push = transform.position - location;
        push.Normalize();
        push = push * strength;
        // VelocityChange ignores mass and applies at once, unlike the base Pushed, which scales by
        // 100 and uses a continuous force.
        RigidBod.AddForce(push, ForceMode.VelocityChange);
        PlaySound();
    }

    public void IKilledMyself()
    {
        m_Points++;
        m_Animator.SetTrigger("Win");

        TurnOnCut();
    }

    public void TurnOnCut()
    {
        // Depth 1 draws the cutscene camera over cameras with lower depth; TurnOffCut drops it to
        // -2 to hand the view back.
        CutSceneCam.depth = 1;
        // Moves the player to the scene object named USE and turns the model to match its
        // rotation.
        transform.position = GameObject.Find("USE").transform.position;
        m_AnimationTransform.rotation = GameObject.Find("USE").transform.rotation;
    }

    public void TurnOffCut()
    {
        CutSceneCam.depth = -2;
    }

    public void WonAsGod()
    {
        m_Points++;
    }

    public void Dash(Vector3 Dir)
    {
        //Do not cast if player is on cooldown or dir doesnt have a direction
        if (m_fDashCoolDown < 2 || Dir.magnitude < 0.50f)
        {
            return;
        }

        RigidBod.AddForce(Dir * m_fDashSpeed, ForceMode.Impulse);
        m_Animator.SetTrigger("Dash");
        m_fDashCoolDown = 0;

        m_ASource.clip = m_Clip1;
        m_ASource.Play();
    }

    //Pushes in a radius [b]
    public void PushPlayers()
    {
        // The list includes this player, whose own position gives a zero push direction, so it
        // gets no force but still plays its push sound. Other players within 2 units get a
        // velocity change of 10 away from here.
        foreach (CPlayer Pushy in m_Pushables)
        {
            if (Vector3.Distance(Pushy.transform.position, transform.position) < 2.0f)
            {
                Pushy.Pushed(transform.position, 10.0f);
            }
        }
    }

    public void StartInputCD()
    {
        m_fInputCoolDown = 0;
    }

    public void Move(Vector3 Dir)
    {
        if(m_fInputCoolDown < m_INPUTCD)
        {
            return;
        }

        RigidBod.AddForce(Dir * m_fSpeed, ForceMode.Acceleration);

        // Only an exactly unit-length direction turns the model, sets the Vel parameter and starts
        // footsteps; shorter input still pushes the body.
        if(Dir.magnitude == 1.0f)
        {
            m_AnimationTransform.localRotation = Quaternion.LookRotation(Dir);
            m_Animator.SetFloat("Vel", 0.75f);

            if(!m_AFootSource.isPlaying)
            {
                m_AFootSource.Play();
            }
        }
    }

}

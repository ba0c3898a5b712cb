using UnityEngine;
using StorybookEventsNS;

public class SacrificeCollisionEvent : IPage
{
    public HumanInput Human { get; private set; }

    public SacrificeCollisionEvent(HumanInput human)
    {
        Human = human;
    }
}

public class CSacraficeObj : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    void OnTriggerEnter(Collider collision)
    {
        HumanInput Human = collision.gameObject.GetComponent<HumanInput>();
        CPlayer cPlayer = collision.gameObject.GetComponent<CPlayer>();

        //Dont body block if theres no player
        if(Human == null)
        {
            return;
        }

        cPlayer.IKilledMyself();

        StoryBook.Chapter(GameState.GAME_EVENT_CHAPTER_HASH)
            .Set(new SacrificeCollisionEvent(Human));
    }
}

using UnityEngine;

public class CScreenPush : MonoBehaviour
{
    [SerializeField]
    private CCameraMove cammo;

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
        CPlayer player = collision.gameObject.GetComponent<CPlayer>();

        //Dont body block if theres no player
        if (player == null)
        {
            return;
        }

        cammo.SetSpeed(2.0f);
    }
}

/*
 * Spreads PlayerCount spawn points evenly along the local forward axis of this object's box
 * collider, keeping them off both ends.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CSpawnPositions : MonoBehaviour
{
    private BoxCollider _BoxCol;

	// Use this for initialization
	void Start ()
    {
        _BoxCol = gameObject.GetComponentInChildren<BoxCollider>();
	}

    public Vector3[] SpawnPositions(int PlayerCount)
    {
        Vector3 left = transform.position;
        Vector3 right = transform.position;

        left -= transform.forward * (_BoxCol.size.z / 2);
        right += transform.forward * (_BoxCol.size.z / 2);

        //Store values
        Vector3[] spawns = new Vector3[PlayerCount];

        for (int i = 0; i < PlayerCount; ++i)
        {
            // Fractions (i+1)/(PlayerCount+1) run from the front toward the back. Example: size.z
            // 10 and 4 players put spawns 3, 1, -1 and -3 units along forward from the centre.
            spawns[i] = right + ((left - right) * ((float)(i + 1) / (PlayerCount + 1)));
        }

        return spawns;
    }
}

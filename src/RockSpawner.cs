/*
 * Spawns rock prefabs with an impulse along negative X, either at a random spot over the spawn box
 * or in line with a marker the player moves. Every spawn goes through SpawnRock, which enforces a
 * shared cooldown timed by Update, so requests during the cooldown are dropped.
 */
using UnityEngine;

public class RockSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject RockPrefab;

    [SerializeField]
    private BoxCollider _SpawnBox;

    [SerializeField]
    private BoxCollider _SpawnMarkerConstraints;

    [SerializeField]
    private GameObject SpawnMarker;

    [SerializeField]
    private float SpawnStrength = 100.0f;

    [SerializeField]
    private float MarkerSpeed = 10.0f;

    [SerializeField]
    private float SpawnCoolDown = 1.0f;

    private float SpawnTimer;

    int seed = 0;

    public void Awake()
    {
    }

    public void Update()
    {
        SpawnTimer += Time.deltaTime;
    }

    public void MoveMarker(Vector3 v3Dir)
    {
        // Moves by MarkerSpeed per call along the marker's own axes, not scaled by frame time. It
        // then clamps to half the constraint box size around the parent's origin; for example, a
        // box 4 wide keeps local x between -2 and 2.
        SpawnMarker.transform.Translate(v3Dir * MarkerSpeed, Space.Self);

        //and clamp using the constraints

        Vector3 v3Clamp = SpawnMarker.transform.localPosition;
        Vector3 v3Bounds = _SpawnMarkerConstraints.size / 2;

        v3Clamp.x = Mathf.Clamp(v3Clamp.x, -v3Bounds.x, v3Bounds.x);
        v3Clamp.y = Mathf.Clamp(v3Clamp.y, -v3Bounds.y, v3Bounds.y);
        v3Clamp.z = Mathf.Clamp(v3Clamp.z, -v3Bounds.z, v3Bounds.z);

        SpawnMarker.transform.localPosition = v3Clamp;
    }

    public void CreateRockAtMarker()
    {
        Vector3 v3Pos = _SpawnBox.transform.position;
        v3Pos.z = SpawnMarker.transform.position.z;
        // Half the box height puts the spawn on the box's top face, using its unscaled size; x
        // comes from the box centre and z from the marker.
        v3Pos.y += _SpawnBox.size.y / 2;

        SpawnRock(v3Pos, -Vector3.right * SpawnStrength);
    }

    public void CreateRockRandom()
    {
        Vector3 v3Pos = _SpawnBox.transform.position;
        Vector3 v3Max = _SpawnBox.size / 2;

        v3Pos.x += Random.Range(-v3Max.x, v3Max.x);
        // A full box height here places the rock half a box height above the top face.
        v3Pos.y += _SpawnBox.size.y ;
        v3Pos.z += Random.Range(-v3Max.z, v3Max.z);

        SpawnRock(v3Pos, -Vector3.right * SpawnStrength);
    }

    private void SpawnRock(Vector3 pos, Vector3 force)
    {
        // Reseeding with a counter on every call, even calls the cooldown rejects, makes the
        // values drawn afterwards depend only on how many times SpawnRock has been called.
        Random.seed = seed++;

        if (SpawnTimer < SpawnCoolDown)
        {
            return;
        }

        SpawnTimer = 0f;

        float tiltDir = Random.Range(-100.0f, 100.0f);
        // Example: SpawnStrength 100 and a tilt of 30 give an impulse of (-100, 0, 30).
        force += new Vector3(0, 0, tiltDir);

        GameObject rock = Instantiate(RockPrefab, pos, Quaternion.identity);

        Rigidbody body = rock.GetComponent<Rigidbody>();
        body.AddForce(force, ForceMode.Impulse);
    }
}

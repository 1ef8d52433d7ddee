/*
 * Spawns enemies on four separate timers, for ships, large ships, zodiacs and planes, whose
 * periods come from LSController.instance in Awake. FixedUpdate counts each timer down and, when
 * one expires, calls the matching Create method and restarts that timer at its full period. Each
 * Create method picks a random point from its serialized list. Ship and large-ship spawns are
 * skipped when a raycast from the point hits an object tagged "Ship01", and zodiac and ship spawns
 * are skipped when the random pick repeats the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSpawn : MonoBehaviour {

    [SerializeField]
    private List<GameObject> _ship = new List<GameObject>();

    [SerializeField]
    private List<Transform> _planePosition = new List<Transform>();

    [SerializeField]
    private List<Transform> _zodiacPosition = new List<Transform>();

    [SerializeField]
    private List<Transform> _shipPosition = new List<Transform>();

    [SerializeField]
    private List<Transform> _mShipPosition = new List<Transform>();

    [SerializeField]
    private GameObject _plane;

    [SerializeField]
    private GameObject _zodiac;

    [SerializeField]
    private GameObject _mship;
    
    private int positionNumber;

    private int shipCreateNumber;
    /// <summary>
    /// -1 means nothing has been picked yet, so the first pick in CreateShip always passes the
    /// repeat check.
    /// </summary>
    private int shipCreateNumberTemp = -1;

    private int positionNumberTemp = -1;

    private float SspawnTimer;
    private float SspawnTimerTime;

    private float MSspawnTimer;
    private float MSspawnTimerTime;

    private float ZspawnTimer;
    private float ZspawnTimerTime;

    private float PspawnTimer;
    private float PspawnTimerTime;

    private int planeSpawnNum;

    private Ray ray;

    private RaycastHit hit;
    // Use this for initialization
    void Awake () {
        // Needs LSController.instance set before this Awake runs; every timer starts full, so each
        // kind first spawns one whole period after start.
        SspawnTimer = LSController.instance.shipSpawnTime;
        MSspawnTimer = LSController.instance.mShipSpawnTime;
        PspawnTimer = LSController.instance.planeSpawnTime;
        ZspawnTimer = LSController.instance.zodiacSpawnTime;
        SspawnTimerTime = LSController.instance.shipSpawnTime;
        MSspawnTimerTime = LSController.instance.mShipSpawnTime;
        PspawnTimerTime = LSController.instance.planeSpawnTime;
        ZspawnTimerTime = LSController.instance.zodiacSpawnTime;

        planeSpawnNum = 0;
    }
	
	void FixedUpdate () {
        // Inside FixedUpdate, Time.deltaTime is the fixed step; an expired timer is reset to its
        // period rather than having the period added, so any overshoot is dropped.
        SspawnTimer -= Time.deltaTime;
        if(SspawnTimer <= 0) { CreateShip(); SspawnTimer = SspawnTimerTime; }
        MSspawnTimer -= Time.deltaTime;
        if(MSspawnTimer <= 0) { CreateMShip(); MSspawnTimer = MSspawnTimerTime; }
        ZspawnTimer -= Time.deltaTime;
        if (ZspawnTimer <= 0) { CreateZodiac(); ZspawnTimer = ZspawnTimerTime; }
        PspawnTimer -= Time.deltaTime;
        // Integer Random.Range excludes its upper bound, so this always passes 1.
        if (PspawnTimer <= 0) { CreatePlane(UnityEngine.Random.Range(1, 2)); PspawnTimer = PspawnTimerTime; }
    }

    private void CreatePlane(int count)
    {
        // Counts single-plane calls: on the third call count switches to 2 and the counter resets,
        // giving one plane, one plane, then one plane at each of the first three points.
        if(count == 1) { planeSpawnNum += 1; }
        if(planeSpawnNum == 3) { count = 2; planeSpawnNum = 0; }
        switch (count)
        {
            case 1:
                Instantiate(_plane, _planePosition[UnityEngine.Random.Range(0, _planePosition.Count)].position, Quaternion.identity);
                break;
            case 2:
                Instantiate(_plane, _planePosition[0].position, Quaternion.identity);
                Instantiate(_plane, _planePosition[1].position, Quaternion.identity);
                Instantiate(_plane, _planePosition[2].position, Quaternion.identity);
                break;
        }
    }

    private void CreateZodiac()
    {
        positionNumber = UnityEngine.Random.Range(0, _zodiacPosition.Count);
        // A repeated index skips the spawn instead of re-rolling, and the remembered index stays
        // as it was.
        if (positionNumber == positionNumberTemp) { return; }
        positionNumberTemp = positionNumber;
        Instantiate(_zodiac, _zodiacPosition[positionNumber].position + new Vector3(0,1,0), Quaternion.identity);
    }

    private void CreateMShip()
    {
        positionNumber = UnityEngine.Random.Range(0, _mShipPosition.Count);

        // The ray runs up to 300 units along -z; if the first collider hit is tagged Ship01, the
        // point counts as occupied and nothing spawns.
        ray = new Ray(_mShipPosition[positionNumber].transform.position, new Vector3(0f, 0f, -300f));

        if (Physics.Raycast(ray, out hit, 300f) && hit.transform.tag == "Ship01") { return; }
        GameObject obj = Instantiate(_mship, _mShipPosition[positionNumber].position + new Vector3(0,1,0), Quaternion.identity);
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        // Position is overwritten after Instantiate, so the +1 offset above is replaced by a
        // height of 0.1.
        obj.transform.position = new Vector3(_mShipPosition[positionNumber].position.x, 0.1f, _mShipPosition[positionNumber].position.z);
    }

    private void CreateShip()
    {
        positionNumber = UnityEngine.Random.Range(0, _shipPosition.Count);

        ray = new Ray(_shipPosition[positionNumber].transform.position, new Vector3(0f, 0f, -300f));

        if (Physics.Raycast(ray, out hit,300f) && hit.transform.tag == "Ship01") { return; }
        shipCreateNumber = UnityEngine.Random.Range(0, _ship.Count);
        // Checked only after the raycast passes: picking the same prefab twice in a row skips the
        // spawn.
        if (shipCreateNumberTemp == shipCreateNumber) { return; }
        shipCreateNumberTemp = shipCreateNumber;
        GameObject obj = Instantiate(_ship[shipCreateNumber], _shipPosition[positionNumber].position, Quaternion.identity);
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        obj.transform.position = new Vector3(_shipPosition[positionNumber].position.x, 1f, _shipPosition[positionNumber].position.z);
    }
}

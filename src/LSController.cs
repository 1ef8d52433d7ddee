/*
 * Holds per-level tuning values in public fields and exposes the first instance to wake through a
 * static field, so other scripts can read them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LSController : MonoBehaviour {
	public static LSController instance;

	public float shipSpawnTime;
	public float shipFireTime;
	public int shipDMG;
	public int shipHealt;

	public float mShipSpawnTime;
	public float mShipFireTime;
	public int mShipDMG;

	public float planeSpawnTime;
	public float planeFireTime;
	public int planeDMG;
	public int planeBombDMG;

	public float zodiacSpawnTime;
	public float zodiacFireTime;
	public int zodiacDMG;

	public int playerHealt;
	public int coins;
	public int level;
	public int destroyLevelSpawnCount;

	void Awake() {
		// Only the first instance to wake becomes the shared one; later instances stay in the
		// scene, but the static field never points to them.
		if (instance == null) {
			instance = this;
		}
	}
}

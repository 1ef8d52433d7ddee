/*
 * Keeps one persistent instance holding the player's progress and restores it on Awake from a
 * binary file in the app's persistent data folder. A missing or unreadable file leaves the saved
 * object null, which counts as a first start: default values go into a fresh object and are saved
 * at once. Save copies the public fields into that object before writing, so callers change the
 * fields and then call Save. Load reads through a binder that limits which types may be rebuilt.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class Base : MonoBehaviour {

	public static Base instance;

	private GameData data;

	public int gameCoins = 15;
	public int gameCannonDmg = 1;
	public int gameRepairTime = 80;
	public int gameMineTime = 60;
	public int gameFireAllTime = 60;
	public bool isGameStartedFirstTime;
	public bool[] levels;

	public System.DateTime adsTime;

	void Awake()
	{
		MakeSingleton();
		InitializeGameVariables();
	}

	void MakeSingleton()
	{
		// A second copy arriving with a new scene destroys itself, so the first one's state
		// survives.
		if (instance != null) {

			Destroy (this.gameObject);
		} else {

			instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
	}

	void InitializeGameVariables()
	{
		Load();


		if (data == null) {
			isGameStartedFirstTime = true;
		} else {
			isGameStartedFirstTime = data.getIsGameStartedFirstTime ();
		}
		if (isGameStartedFirstTime) {
			isGameStartedFirstTime = false;
			levels = new bool[10];
			for (int i = 1; i < levels.Length; i++) {
				levels [i] = false;
			}

			data = new GameData ();
			data.SetIsGameStartedFirstTime (isGameStartedFirstTime);
			data.SetLevels (levels);
			data.SetCoins (gameCoins);
			data.SetRepairTime (gameRepairTime);
			data.SetMineTime (gameMineTime);
			data.SetFireAllTime (gameFireAllTime);
			data.SetCannonDmg (gameCannonDmg);
			// On a first start adsTime is still DateTime.MinValue, so the first ad check passes at
			// once.
			data.SetAdsTime (adsTime);
			Save ();
		} else {

			Load ();
			isGameStartedFirstTime = data.getIsGameStartedFirstTime();
			levels = data.getLevels ();			
			gameCoins = data.GetCoins ();
			gameRepairTime = data.GetRepairTime ();
			gameMineTime = data.GetMineTime ();
			gameFireAllTime = data.GetFireAllTime ();
			gameCannonDmg = data.GetCannonDmg ();
			adsTime = data.GetAdsTime ();


		}

	}

	public void Save()
	{
		FileStream file = null;
		try {
			BinaryFormatter bf = new BinaryFormatter ();
			// File.Create truncates any existing file before the new data is written.
			file = File.Create (Application.persistentDataPath + "/GameData.dat");

			if (data != null) {
				data.SetLevels (levels);
				data.SetIsGameStartedFirstTime (isGameStartedFirstTime);
				data.SetCoins (gameCoins);
				data.SetRepairTime (gameRepairTime);
				data.SetMineTime (gameMineTime);
				data.SetFireAllTime (gameFireAllTime);
				data.SetCannonDmg (gameCannonDmg);
				data.SetAdsTime (adsTime);
				bf.Serialize (file, data);

			}
		
		} catch (System.Exception e) {
			Debug.Log (e);
		} finally {
			if(file != null)
				file.Close ();

		}
	}

	public void Load()
	{
		FileStream file = null;
		try {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new GameDataBinder ();
			file = File.Open (Application.persistentDataPath + "/GameData.dat", FileMode.Open);
			// Any failure, including a binder rejection, is logged and leaves data unchanged.
			data = (GameData)bf.Deserialize (file);
		} catch (System.Exception e) {
			Debug.Log (e);
		} finally {
			if (file != null)
				file.Close ();
		}
	}
}

sealed class GameDataBinder : SerializationBinder {

	public override System.Type BindToType (string assemblyName, string typeName)
	{
		System.Type type = typeName == typeof(GameData).FullName
			? typeof(GameData)
			: System.Type.GetType (typeName + ", " + assemblyName);

		if (IsAllowed (type)) {
			return type;
		}
		// Rejecting an unknown type stops Deserialize before it builds it, and Load catches this
		// exception.
		throw new SerializationException ("Type not allowed in save data: " + typeName);
	}

	static bool IsAllowed (System.Type type)
	{
		if (type == null) {
			return false;
		}
		// Arrays are judged by their element type, so the bool[] for levels passes but object[]
		// does not.
		if (type.IsArray) {
			return IsAllowed (type.GetElementType ());
		}
		return type == typeof(GameData)
			|| type.IsPrimitive
			|| type == typeof(string)
			|| type == typeof(System.DateTime);
	}
}

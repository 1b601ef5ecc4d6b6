/*
 * Spawns the player's saved car when the scene starts and sets up the scene around it. Awake sets
 * the time scale and frame rate, gathers the car prefabs, the camera and the light shaft prefab,
 * calls Spawn, and then stops the vehicle through a PlayerHandler. Spawn places the car at the
 * quest's player transform and may strip lens flares. It then branches on the game type to wire up
 * the camera, pools or arena and a play counter, and on the day type to set trails and headlights.
 * The controller stored by Spawn is shared with the public mode methods, so those methods can only
 * run after Spawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneVehicleSpawner : MonoBehaviour {
	/// <summary>
	/// Filled lazily by Instance rather than assigned in Awake.
	/// </summary>
	private static SceneVehicleSpawner _Instance;
	public static SceneVehicleSpawner Instance {
		get {
			
			// Unity's null check also treats a destroyed component as null, which triggers a fresh
			// scene search; the result is null if no spawner exists.
			if (_Instance == null) {
				// Find the SceneVehicleSpawner component
				_Instance = FindObjectOfType<SceneVehicleSpawner> ();
			}
			return _Instance;
		}
	}

	/// <summary>
	/// Chooses which branch of Spawn configures the car.
	/// </summary>
	public enum GameType {
		freeRoamMode,
		highwayMode,
		arenaMode,
		mixed}
	;

	public enum DayType {
		day,
		night
	}

	/// <summary>
	/// Both are public fields set on the component per scene and read once inside Spawn.
	/// </summary>
	public GameType _gameType;
	public DayType _dayType;
	/// <summary>
	/// Indexed by the saved CarIndex in Spawn.
	/// </summary>
	internal GameObject[] playerCars;
	internal VehicleCamera carCamera;
	private GameObject lightShaft;
	/// <summary>
	/// Captured in Spawn; every public method below dereferences it.
	/// </summary>
	private RCCCarControllerV2 rccCarController;
	private PlayerHandler playerHandler;
	private int count = -1;

	void Awake () {
		// A scale of 1.2 runs game time 20% faster than real time.
		Time.timeScale = 1.2f;
		Application.targetFrameRate = 50;
		playerCars = VehicleList.Instance.playerCars;
		carCamera = FindObjectOfType<VehicleCamera> ();
		// Loaded before Spawn, because the night branch instantiates it once per headlight.
		lightShaft = Resources.Load ("LightShaft", typeof(GameObject)) as GameObject;
		// GetInt returns 0 for a missing key, so without a saved choice the first prefab is
		// spawned.
		Spawn (PlayerPrefs.GetInt ("CarIndex"));
		// Looked up after Spawn, since every game-type branch attaches a PlayerHandler to the new
		// car; done earlier, the search could find none.
		playerHandler = FindObjectOfType<PlayerHandler> ();
		playerHandler.StopVehicle ();
	}


	//-------------------------------------------------------------------------------------
	// select the vehicle and instantiate on selected spawn points.
	//-------------------------------------------------------------------------------------
	private void Spawn (int carIndex) {
		// Quest also defaults to 0 when it has never been saved.
		Transform spawnPoints = QuestManager.Instance.GetPlayerTransform (PlayerPrefs.GetInt ("Quest"));
		GameObject car = Instantiate (playerCars [carIndex], spawnPoints.position, spawnPoints.rotation);
		rccCarController = car.GetComponent<RCCCarControllerV2> ();

		//Game and day season
		TrailRenderer[] trailRenderers = car.GetComponentsInChildren<TrailRenderer> ();
		// Gathers every Light under the car; only those named "Head light" are changed further
		// down.
		Light[] headlights = car.GetComponentsInChildren<Light> ();
		// Collects all active lights in the scene, including the car's own.
		Light[] light = FindObjectsOfType<Light> ();
		// Flares are removed when the setting is 0, and that is also the case when the key was
		// never saved.
		if (PlayerPrefs.GetInt ("LensFlares") == 0) {
			foreach (Light lightTemp in light) {
				lightTemp.flare = null;
			}
			Camera[] cameras = FindObjectsOfType<Camera> ();
			foreach (Camera cam in cameras) {
				if (cam.GetComponent<FlareLayer> ()) {
					cam.GetComponent<FlareLayer> ().enabled = false;
				}

			}
		}
		switch (_gameType) {
		//-------------------------------------------------------------------------------------
		// If its freeroam mode, then set the game depend on freeroam parameters.
		//------------------------------------------------------------------------------------
		case GameType.freeRoamMode:
			car.AddComponent<PlayerHandler> ();
			carCamera.playerCar = car.transform;
			carCamera.distance = car.GetComponent<VehicleCameraConfig> ().distance;
			carCamera.height = car.GetComponent<VehicleCameraConfig> ().height;
			carCamera.reverseCam = car.GetComponent<VehicleCameraConfig> ().reverseCam;
			// Find only returns active objects, so the Platforms object is hidden only if it is
			// active.
			if (carIndex == (int)VehicleList.Vehicle_List.Bull && GameObject.Find ("Platforms")) {
				
				GameObject.Find ("Platforms").SetActive (false);
			}
			// A missing key reads as 0, so the first play stores 1.
			int freeRoamPlays = PlayerPrefs.GetInt ("FreeRoamPlays");
			freeRoamPlays += 1;
			PlayerPrefs.SetInt ("FreeRoamPlays", freeRoamPlays);
			break;
		
		//-------------------------------------------------------------------------------------
		// If its highway mode, then set we initialized the highway parameters into new vehicle.
		//-------------------------------------------------------------------------------------
		case GameType.highwayMode:
			// Each pool gets the player transform before Initializing runs.
			RoadPooling.Instance.player = car.transform;
			TrafficPooling.Instance.player = car.transform;
			CoinsPooling.Instance.player = car.transform;
			RoadPooling.Instance.Initializing ();
			TrafficPooling.Instance.Initializing ();
			CoinsPooling.Instance.Initializing ();
			// A relative force pushes the car along its own forward axis, so it starts already
			// moving.
			car.GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * 250.0f, ForceMode.Acceleration);
			rccCarController.highwayMode = true;
			rccCarController.highspeedsteerAngle = 15.0f;
			car.AddComponent<PlayerHandler> ();
			carCamera.playerCar = car.transform;
			// Highway mode uses a fixed camera and ignores the car's VehicleCameraConfig.
			carCamera.distance = 6.5f;
			carCamera.height = 7.5f;
			carCamera.reverseCam = false;
			int highwayPlays = PlayerPrefs.GetInt ("TotalHighwayPlays");
			highwayPlays += 1;
			PlayerPrefs.SetInt ("TotalHighwayPlays", highwayPlays);
			break;
		
		//-------------------------------------------------------------------------------------
		// If its Arena mode, then set the game depend on arena mode parameters.
		//-------------------------------------------------------------------------------------
		case GameType.arenaMode:
			ArenaHandler arenaHandler = FindObjectOfType<ArenaHandler> ();
			car.AddComponent<PlayerHandler> ();
			// playerCar is assigned before SpawnAI runs.
			arenaHandler.playerCar = car;
			carCamera.playerCar = car.transform;
			carCamera.distance = car.GetComponent<VehicleCameraConfig> ().distance;
			carCamera.height = car.GetComponent<VehicleCameraConfig> ().height;
			carCamera.reverseCam = car.GetComponent<VehicleCameraConfig> ().reverseCam;
			arenaHandler.SpawnAI ();
			int arenaPlays = PlayerPrefs.GetInt ("TotalArenaPlays");
			arenaPlays += 1;
			PlayerPrefs.SetInt ("TotalArenaPlays", arenaPlays);
			break;
			
		//-------------------------------------------------------------------------------------
		// If its mixed mode, then we set the player logics and camera view depended on mixed mode canmera and view
		//-------------------------------------------------------------------------------------
		case GameType.mixed:
			car.AddComponent<PlayerHandler> ();
			carCamera.playerCar = car.transform;
			carCamera.distance = car.GetComponent<VehicleCameraConfig> ().distance;
			carCamera.height = car.GetComponent<VehicleCameraConfig> ().height;
			carCamera.reverseCam = car.GetComponent<VehicleCameraConfig> ().reverseCam;
			// These overwrite the configured distance and height, so only reverseCam comes from
			// the car's config.
			carCamera.distance = 6.5f;
			carCamera.height = 1.5f;
			// The minimum speed comes from the per-quest table, indexed by the same Quest value
			// used for the spawn point.
			SetMixMoodMinimumSpeed (QuestManager.Instance.automoodSpeed [PlayerPrefs.GetInt ("Quest")]);
			break;
		}

		//-------------------------------------------------------------------------------------
		// if its night mode, then we set the vehicle headlights and night materials on it            
		//------------------------------------------------------------------------------------

		switch (_dayType) {
		// Day mode turns the trails off and sets the exactly named "Head light" lights to
		// intensity 0.
		case DayType.day:
			if (trailRenderers.Length > 0) {
				foreach (TrailRenderer trail in trailRenderers) {
					trail.enabled = false;
				}
			}
			if (headlights.Length > 0) {
				foreach (Light headlight in headlights) {
					if (headlight.transform.name == "Head light") {
						headlight.intensity = 0;
					}
				}
			}
			break;
		case DayType.night:
			// With DontRequireReceiver, no error is raised if nothing on the car handles the
			// message.
			car.SendMessage ("EnableNightMode", SendMessageOptions.DontRequireReceiver);
			if (trailRenderers.Length > 0) {
				foreach (TrailRenderer trail in trailRenderers) {
					trail.enabled = true;
				}
			}
			if (headlights.Length > 0) {
				foreach (Light headlight in headlights) {
					if (headlight.transform.name == "Head light") {
						headlight.intensity = 1;
					}
				}
			}
			// Each shaft is parented to its headlight, so it follows the car.
			foreach (Light headlight in headlights) {
				if (headlight.name == "Head light") {
					GameObject headlightShaft = Instantiate (lightShaft, headlight.transform.position, headlight.transform.rotation);
					headlightShaft.transform.parent = headlight.transform;
				}
			}
			break;
		}
	}

	public void ManualMovingVehicle () {
		rccCarController.mixedMode = false;
	}



	public void AutoMovingVehicle () {
		rccCarController.mixedMode = true;
	}
		
	public void SetMixMoodMinimumSpeed (int speed) {
		rccCarController.minSpeedForMixedMode = speed;
	}



	/// <summary>
	/// Swaps the button sprite and flips the mode: when mixedMode is true, the off image is shown
	/// and manual driving resumes.
	/// </summary>
	public void AutoMoveOnOff () {
		if (rccCarController.mixedMode == true) {
			UiManager.Instance.autoMovingButton.GetComponent<Image> ().sprite = UiManager.Instance.automodeOffImage;
			ManualMovingVehicle ();
		} 
		else {
			UiManager.Instance.autoMovingButton.GetComponent<Image> ().sprite = UiManager.Instance.automodeOnImage;
			AutoMovingVehicle ();
		}
	}

}

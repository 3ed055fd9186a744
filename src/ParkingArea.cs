/*
 * Scores how well the player's vehicle is parked and ends the level with a win when the score and
 * stop conditions hold. On game start it finds the tagged parking spot, resets crates and
 * checkpoints, reads the level's extra crate count and enables itself. Update then decides whether
 * parking is open: cars and boats need enough collected crates, while other vehicles rely on
 * TryToCheckPoint passing every checkpoint in order. While parking is open, Update also computes
 * distance and angle accuracy. LateUpdate reads those scores to drive the progress bar and call
 * GameOver(true), while AddCollectedCrate and RemoveCollectedCrate change the crate count and
 * refresh the GUI counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingArea : SingletonBehaviour<ParkingArea>
{
    /// <summary>
    /// Chooses how a park is judged: collider ends the game once the vehicle is mostly stopped in
    /// the area, ghosts also shows a ghost vehicle at the spot, and every type but collider scores
    /// distance and angle.
    /// </summary>
    public ParkingAreaTypes parkingAreaType;
    public enum ParkingAreaTypes
    {
        particles,
        ghosts,
        collider,
        passThrough
    }
    private BaseVehicle vehicle;

    public Transform parkingAreaCenter;
    /// <summary>
    /// Scores from 0 to 100, recomputed each frame while parking is open; angleAcc is a penalty
    /// subtracted from distanceAcc to give totalAcc.
    /// </summary>
    public int distanceAcc;
    public int angleAcc;
    public int totalAcc;

    /// <summary>
    /// Index of the next checkpoint to pass; it reaches checkpoints.Count once every checkpoint is
    /// passed.
    /// </summary>
    public int checkpointIdx = 0;
    public List<Transform> checkpoints = new List<Transform>();

    public float minPosition = 0.5f;
    public float maxPosition = 6;
    private float distanceSlope;
    private float distanceIntercept;

    public float minAngle = 3;
    public float maxAngle = 14;
    private float angleSlope;
    private float angleIntercept;

    public float winningAcc = 75;

    /// <summary>
    /// The spot's centre flattened to y = 0, matching carPosition, so height plays no part in the
    /// distance.
    /// </summary>
    private Vector3 areaPosition { get { return new Vector3(parkingAreaCenter.position.x, 0, parkingAreaCenter.position.z); } }
    private Vector3 carPosition;
    private float distance;
    private float angle;

    /// <summary>
    /// Set on a win so LateUpdate's scored path calls GameOver only once per game.
    /// </summary>
    private bool gameEnd;
    public bool canPark = false;
    public bool playerInParkingArea;

    private int additionalCrates;
    private int totalCrateAmount;
    private int collectedCrates;

    private List<GameObject> vehicleGhosts = new List<GameObject>();
    public List<Transform> crates = new List<Transform>();
    public List<PaletaBehaviour> palety = new List<PaletaBehaviour>();

    public Map minimap;

    private void Awake()
    {
        // Distance maps linearly to a 0–100 score: minPosition gives 100 and maxPosition gives 0.
        // With 0.5 and 6, the slope is about -18.18 and the intercept about 109.09, so 3 units
        // scores about 54.
        distanceSlope = 100f / (minPosition - maxPosition);
        distanceIntercept = -(distanceSlope * maxPosition);
        // Angle maps the other way: minAngle gives 0 and maxAngle gives 100 as a penalty. With 3
        // and 14, the slope is about 9.09 and the intercept about -27.27, so 8.5 degrees gives 50.
        angleSlope = 100f / (maxAngle - minAngle);
        angleIntercept = -(angleSlope * minAngle);

        if (parkingAreaType != ParkingAreaTypes.collider) playerInParkingArea = true;

        GameManager.OnGameStart += OnGameStart;
        GameManager.OnGameEnd += OnGameEnd;
        // Disabled so Update and LateUpdate do nothing until OnGameStart has found the vehicle and
        // the spot.
        enabled = false;
    }

    void OnGameStart()
    {
        canPark = false;
        gameEnd = false;

        vehicle = VehicleManager.instance.currentVehicle;

        // The last game may have left its spot hidden; shown again so the lookup by tag finds it.
        if (parkingAreaCenter != null) parkingAreaCenter.gameObject.SetActive(true);
        parkingAreaCenter = GameObject.FindGameObjectWithTag(TagManager.parkingArea).transform;
        
        if(VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.boats || VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.cars)
            playerInParkingArea = true;
        else playerInParkingArea = false;

        if (parkingAreaType == ParkingAreaTypes.ghosts)
        {
            vehicleGhosts.Clear();
            // Ghost children are hidden and sorted by name, so the selected car index picks one
            // ghost by name order.
            foreach (Transform child in parkingAreaCenter)
            {
                vehicleGhosts.Add(child.gameObject);
                child.gameObject.SetActive(false);
            }
            vehicleGhosts.Sort(delegate (GameObject x, GameObject y)
            {
                return string.Compare(x.name, y.name);
            });

            if(vehicleGhosts[GameManager.instance.selectedCar] != null)
                vehicleGhosts[GameManager.instance.selectedCar].SetActive(true);
        }
        parkingAreaCenter.gameObject.SetActive(true);

        crates.Clear();
        palety.Clear();
        foreach (PaletaBehaviour paleta in FindObjectsOfType<PaletaBehaviour>())
        {
            paleta.ResetCrate();
            crates.Add(paleta.transform);
            palety.Add(paleta);
        }

        checkpointIdx = 0;
        for (int i = 0; i < checkpoints.Count; i++)
            checkpoints[i].gameObject.SetActive(i == 0);

        // The GUI counter shows the required count, which is the total minus the additional
        // crates.
        totalCrateAmount = crates.Count;
        collectedCrates = 0;
        additionalCrates = GameManager.instance.gameLevels[GameManager.instance.currentLevel]
            .GetComponent<LevelSetup>().additionalCrates;
        GUIController.instance.UpdateCrateCounter(collectedCrates, totalCrateAmount - additionalCrates);

        enabled = true;

        minimap.Init();
        minimap.HideParkingArea();
        // The spot is hidden again after minimap setup; it appears only once parking opens.
        parkingAreaCenter.gameObject.SetActive(false);
    }
    void OnGameEnd(bool win)
    {
        enabled = false;
    }
    void OnDestroy()
    {
        GameManager.OnGameStart -= OnGameStart;
        GameManager.OnGameEnd -= OnGameEnd;
    }
    public bool TryToCheckPoint(Transform checkpoint)
    {
        // Only the expected checkpoint counts; any other returns false and changes nothing.
        if (checkpoints[checkpointIdx] == checkpoint)
        {
            checkpointIdx++;
            // After the last checkpoint, parking opens and the spot appears; otherwise the next
            // checkpoint is shown.
            if(checkpointIdx == checkpoints.Count)
            {
                canPark = true;
                parkingAreaCenter.gameObject.SetActive(true);
            }
            else checkpoints[checkpointIdx].gameObject.SetActive(true);
            return true;
        }
        else return false;
    }
    public void BackOneCheckpoint()
    {
        // When parking is open, the index steps back and that checkpoint is shown again; after the
        // last checkpoint this is the final one. Otherwise the current one is hidden and the index
        // is clamped at 0, so the first checkpoint stays shown.
        if (canPark) checkpoints[--checkpointIdx].gameObject.SetActive(true); 
        else
        {
            checkpoints[checkpointIdx].gameObject.SetActive(false);
            checkpointIdx = Mathf.Clamp(checkpointIdx - 1, 0, checkpoints.Count);
            checkpoints[checkpointIdx].gameObject.SetActive(true);
        }
        canPark = false;
    }
    public Transform CurrentCheckpoint()
    {
        return checkpoints[checkpointIdx];
    }

    void Update ()
    {
        // vehicle is set in OnGameStart, so nothing is scored before a game starts.
        if (vehicle == null) return;

        // Additional crates are extra, so only the total minus the additional count is required.
        // Zero required unlocks parking at once. Only cars and boats park by crates; choppers and
        // planes park after their last checkpoint.
        bool byCrates = VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.boats || VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.cars;
        if (byCrates && collectedCrates >= totalCrateAmount - additionalCrates)
        {
            canPark = true;
            minimap.ShowParkingArea();
            parkingAreaCenter.gameObject.SetActive(true);
        }
        else if (byCrates)
        {
            canPark = false;
            parkingAreaCenter.gameObject.SetActive(false);
            minimap.HideParkingArea();
        }

        if (canPark)
        {
            // Height is zeroed so only ground distance counts; Vector3.Angle returns 0 to 180
            // degrees between the two forward directions.
            carPosition = vehicle.transform.position;
            carPosition.y = 0;
            distance = Vector3.Distance(carPosition, areaPosition);
            angle = Vector3.Angle(vehicle.transform.forward, parkingAreaCenter.forward);

            // The int cast truncates before clamping. With the defaults, 1 unit gives 90 and 5
            // degrees gives 18, so totalAcc is 72, still short of winningAcc 75.
            distanceAcc = Mathf.Clamp((int)((distanceSlope * distance) + distanceIntercept), 0, 100);
            angleAcc = Mathf.Clamp((int)((angleSlope * angle) + angleIntercept), 0, 100);
            totalAcc = Mathf.Clamp(distanceAcc - angleAcc, 0, 100);
        }


    }
    public void AddCollectedCrate() 
    { 
        // Not capped above the total, unlike RemoveCollectedCrate, which stops at zero.
        collectedCrates++; 
        GUIController.instance.UpdateCrateCounter(collectedCrates, totalCrateAmount - additionalCrates);
    }
    public void RemoveCollectedCrate() 
    { 
        if(collectedCrates > 0) collectedCrates--;
        GUIController.instance.UpdateCrateCounter(collectedCrates, totalCrateAmount - additionalCrates);
    }
    /// <summary>
    /// For vehicle types other than the four named below, this keeps its last value.
    /// </summary>
    private bool inputActive;
    void LateUpdate()
    {
        if (!canPark) return;

        // The collider type needs no score: being in the area and mostly stopped wins.
        if(parkingAreaType == ParkingAreaTypes.collider)
        {
            if(playerInParkingArea && vehicle.MostlyStopped())
            {
                gameEnd = true;
                VehicleManager.instance.playerCamera.SwitchToGameOverCamera(CamSmoothFollow.GameOverCameraTypes.normal);
                GameManager.instance.GameOver(true);
            }
        }
        else if (totalAcc > 25)
        {
            // The progress bar shows only above 25 accuracy and is disabled otherwise. For cars
            // and boats any gas counts as input, which blocks the win; choppers and planes never
            // count input.
            if (VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.boats ||
                VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.cars)
            {
                inputActive = TouchSteering.instance.gasValue != 0;
            }
            else if (VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.choppers ||
                VehicleManager.instance.vehicleType == VehicleManager.VehicleTypes.planes)
            {
                inputActive = false;
            }
            if (playerInParkingArea)
                GUIController.instance.UpdateProgressBar(totalAcc / 100f, vehicle.speed, inputActive);
            // A win needs accuracy above winningAcc, the vehicle mostly stopped, no gas and the
            // player in the area, and happens once per game.
            if (totalAcc > winningAcc && !gameEnd && vehicle.MostlyStopped() && !inputActive && playerInParkingArea)
            {
                gameEnd = true;
                GameManager.instance.GameOver(true);
            }
        } else GUIController.instance.DisableProgressBar();
    }
}

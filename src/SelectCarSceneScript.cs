/*
 * Drives the car selection scene. The arrow buttons step through four cars named c0 to c3 and
 * glide the main camera toward the chosen one. Play saves the choice and, in Photon mode, joins or
 * creates an online room. Awake starts the Photon connection, BtnPlay picks a room with space or
 * calls CreateCarRoom, and Photon's OnCreatedRoom callback loads the level. In Local mode BtnPlay
 * only stores the car index.
 */
using UnityEngine;

public class SelectCarSceneScript : MonoBehaviour
{
	private string roomName = string.Empty;
	private int roomCount = 0;

	private Transform myCameraTransform;
	private Vector3 cameraTarget = Vector3.zero;
	private int currentCar = 0;

    public UI2DSprite carPropertiesSprite;
    public Sprite[] carProperties;

    // Use this for initialization
    public void Awake ()
    {
        if (GameSettings.Instance.gameType == GameType.PhotonNet)
        {
            PhotonNetwork.logLevel = PhotonLogLevel.Full;
            PhotonNetwork.automaticallySyncScene = true;
            // Only a freshly created peer connects, so returning to this scene while already
            // connected does not start a second connection.
            if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated)
            {
                PhotonNetwork.ConnectUsingSettings("11");
            }	
        }
	}

	private void OnEnable ()
	{
		myCameraTransform = Camera.main.transform;

		cameraTarget = GameObject.Find ("c" + currentCar).transform.position;
        UpdateCarProperties();
	}

	// Update is called once per frame
	private void Update ()
	{	
		// The factor Time.deltaTime * 5 is about 0.083 at 60 fps, so the camera covers a fixed
		// share of the remaining gap each frame and eases in.
		myCameraTransform.position = Vector3.Slerp (myCameraTransform.position, cameraTarget, Time.deltaTime * 5f);
	}

	public void BtnPlay()
	{
		
		// Stored under its own key, separate from GameSettings.userSelectedCar.
		PlayerPrefs.SetInt ("currentCar", currentCar);
        
        if (GameSettings.Instance.gameType == GameType.PhotonNet)
        {
            if (PhotonNetwork.connectedAndReady)
            {
                PhotonNetwork.playerName = PlayerPrefs.GetString("playerName");
                if (PhotonNetwork.GetRoomList().Length == 0)
                {
                    CreateCarRoom();
                }
                else
                {
                    roomCount = 0;
                    foreach (RoomInfo room in PhotonNetwork.GetRoomList())
                    {	
                        // The limit of 10 matches maxPlayers in CreateCarRoom; the first room with
                        // space is joined and the method returns at once.
                        if (room.playerCount < 10)
                        {	
                            roomCount++;
                            PhotonNetwork.JoinRoom(room.name);
                            return;
                        }
                    }

                    // Reached only when no listed room had space.
                    if (roomCount == 0)
                    {
                        CreateCarRoom();
                    }
                }
            }
        }
	}

	public void BtnRight ()
	{
		if (currentCar < 3)
		{
			currentCar++;
		}
		else
		{
			currentCar = 0;
		}

		// Indices wrap within 0 to 3, so objects named c0, c1, c2 and c3 must exist in the scene,
		// or GameObject.Find returns null.
		cameraTarget = GameObject.Find ("c" + currentCar).transform.position;
        GameSettings.Instance.SetUserCar(currentCar);

        UpdateCarProperties();
	}

	public void BtnLeft ()
	{
		if (currentCar > 0)
		{
			currentCar--;
		}
		else
		{
			currentCar = 3;
		}
		
		cameraTarget = GameObject.Find ("c" + currentCar).transform.position;
        GameSettings.Instance.SetUserCar(currentCar);

        UpdateCarProperties();
	}

    private void UpdateCarProperties()
    {
        carPropertiesSprite.sprite2D = carProperties[currentCar];
    }

	public void BtnBack ()
	{
        if (GameSettings.Instance.gameType == GameType.PhotonNet)
        {
        }
		
		Application.LoadLevel ("StartScene");
	}

	public void BtnRating ()
	{
	}

	private void CreateCarRoom ()
	{
        if (GameSettings.Instance.gameType == GameType.PhotonNet)
        {
            // The room name is the current room count, so with 2 listed rooms the new room is
            // named "2"; a number that a listed room still holds is passed over.
            RoomInfo[] rooms = PhotonNetwork.GetRoomList();
            int index = rooms.Length;
            while (System.Array.Exists(rooms, room => room.name == index.ToString()))
            {
                index++;
            }
            roomName = index.ToString();
            PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = 10 }, null);
        }
	}
	
	public void OnJoinedRoom ()
	{
		Debug.Log ("OnJoinedRoom");
	}

	public void OnCreatedRoom ()
	{
        if (GameSettings.Instance.gameType == GameType.PhotonNet)
        {
            Debug.Log("OnCreatedRoom");
            // Because Awake sets automaticallySyncScene, a LoadLevel call from the room creator
            // also moves players who join later into this level.
            PhotonNetwork.LoadLevel("Level_1");
        }
	}
}

/*
 * Level editor: Start saves UserLevelMap.userMap to PlayerPrefs and draws a tile for each cell
 * under the Map object, a background copy for 0 and an itemUndestroy copy for 6. Update raycasts
 * under the pointer while the mouse button is held or released and records the hits. In eraser
 * mode, Eraser zeroes the cells of the queued hits, destroys their objects and re-saves the map.
 * CreatLevelFile sets filePath, which WriteMatrixToFile and ReadFileTxt need.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitUserMap : MonoBehaviour {
	public GameObject background;
	public GameObject itemUndestroy;
	public LayerMask layerMask;
	public List<GameObject> touchList;
	public List<GameObject> touchList2;
	GameObject[] touchOld ;

	RaycastHit hit;
	public int a, b;
	GameObject Map;

	public InputField textfield;
	public GameObject popUp;
	public GameObject btnSave;
	public GameObject btnReset;
	private string filePath;
	private string stringMap;
	// Use this for initialization
	void Start () {
		Map = GameObject.Find (EncryptManager.getInstance().decode("Lw4d"));
		string result = Singleton.Instance ().ConverIntMatrixToString (UserLevelMap.userMap);
		PlayerPrefs.SetString (EncryptManager.getInstance().decode("NxwIECgTHQ=="), result);
		touchList = new List<GameObject> ();
		InitMapDraw ();
		Map.transform.position = new Vector3 (-9, 8, 0);

	}

	void InitMapDraw(){
		for(int i=0;i<UserLevelMap.maxILevelMap;i++){
			for(int j=0;j<UserLevelMap.maxJLevelMap;j++){
				if(UserLevelMap.userMap[i,j]==0){
				// Columns map to x and rows to negative y at half-unit spacing, so row 2, column 3
				// sits at (1.5, -1.0) before the Map offset set in Start.
				GameObject goBackground =(GameObject)Instantiate(background,new Vector3(j * 0.5f,  -i * 0.5f ), transform.rotation);
					goBackground.name = EncryptManager.getInstance().decode("AA4OCQIAAhQABg==") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
					goBackground.transform.parent = Map.transform;
				}
				else if(UserLevelMap.userMap[i,j]==6){
					GameObject goUndestroy =(GameObject)Instantiate(itemUndestroy,new Vector3(j * 0.5f,  -i * 0.5f ), transform.rotation);
					goUndestroy.name = EncryptManager.getInstance().decode("FwEJBxYGHw4X") + EncryptManager.getInstance().decode("Qg==") + i + EncryptManager.getInstance().decode("Qg==") + j;
					goUndestroy.transform.parent = Map.transform;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Mouse0) || Input.GetKeyUp (KeyCode.Mouse0) || Input.GetButton (EncryptManager.getInstance().decode("JAYfB1Q="))) {

			//xoa trang thai chon item truoc
			touchOld = new GameObject[touchList.Count];
			touchList.CopyTo (touchOld);
			touchList.Clear ();
			//thuc hien set trang thai item
			Ray ray = GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
			// Physics.Raycast is the 3D physics query, so only objects with 3D colliders can be
			// hit.
			if (Physics.Raycast (ray, out hit)) {
				//lay ra doi tuong va tag doi voi object ma co dinh dang
				GameObject go = hit.transform.gameObject;

				if (go.tag == EncryptManager.getInstance().decode("AA4OCQIAAhQABg==") ) {
					touchList.Add (go);
				}
				// Hits queued here are erased in the same frame, because Eraser runs at the end of
				// every Update under the same construction check.
				if (UserLevelMap.construction == EncryptManager.getInstance().decode("AQMIAxc=") && go.tag == EncryptManager.getInstance().decode("CxsIDwgTHQ==")) {
					touchList2.Add (go);
				}
				// a and b get parts 1 and 2 of the space-split name as row and column. A name
				// whose parts are missing or not numeric throws here.
				if (touchList.Count > 0) {

					string[] name = go.name.Split (' ');
					a = int.Parse (name [1]);
					b = int.Parse (name [2]);
				}
			}

		}

		// This runs every frame, so eraser mode re-saves PlayerPrefs each frame, even with nothing
		// queued.
		Eraser ();
	}

	/// <summary>
	/// The eraser button: from now on a click on an item erases it.
	/// </summary>
	public void SetEraser() {
		UserLevelMap.construction = EncryptManager.getInstance().decode("AQMIAxc=");
	}

	public void Eraser() {
		if (UserLevelMap.construction == EncryptManager.getInstance().decode("AQMIAxc=")) {

			foreach (GameObject obj in touchList2) {
				string[] name = obj.name.Split (' ');
				int i = int.Parse (name [1]);
				int j = int.Parse (name [2]);
				// The cell goes back to 0, the value InitMapDraw draws as background, before its
				// object is destroyed.
				UserLevelMap.SetValueMatrix (i, j, 0);
				Destroy (obj);
			}
			touchList2.Clear ();
			string result = Singleton.Instance().ConverIntMatrixToString(UserLevelMap.userMap);
			PlayerPrefs.SetString(EncryptManager.getInstance().decode("NxwIECgTHQ=="), result);
			PlayerPrefs.Save();
		}
	}


	/// <summary>
	/// Destroys only the objects carrying the decoded tag, zeroes the whole grid and saves it.
	/// Objects with other tags stay in the scene.
	/// </summary>
	public void ClearMap() {
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag(EncryptManager.getInstance().decode("CxsIDwgTHQ=="))){
			Destroy(obj);
		}
		for(int i=0;i<UserLevelMap.maxILevelMap;i++){
			for(int j=0;j<UserLevelMap.maxJLevelMap;j++){
				UserLevelMap.userMap[i,j]=0;
			}
		}
		string result = Singleton.Instance ().ConverIntMatrixToString (UserLevelMap.userMap);
		PlayerPrefs.SetString (EncryptManager.getInstance().decode("NxwIECgTHQ=="), result);
		PlayerPrefs.Save ();
	}

	public void ViewMap() {
		GameContext.userMap = true;
		// The static flag is set before the load; static fields keep their values across
		// Application.LoadLevel.
		Application.LoadLevel (EncryptManager.getInstance().decode("Lw4EDCITAAQ="));
	}

	public void ShowPopUpCreatLevel(){
		popUp.SetActive (true);
		textfield.Select ();
	}
	public void CreatLevelFile(){
		// int.Parse throws on a non-numeric entry, which leaves the popup open and filePath
		// unchanged.
		int levelNumber = int.Parse(textfield.text);
		string fileName = EncryptManager.getInstance().decode("DgobBwk=") + levelNumber + EncryptManager.getInstance().decode("TBsVFg==");
		// The file name is a decoded prefix, the level number and a decoded suffix, placed under a
		// decoded folder inside Application.dataPath.
		filePath = Application.dataPath+EncryptManager.getInstance().decode("TSMIFAAeKQAaA0A=")+fileName;
		Singleton.Instance ().CreatNewTXT (filePath);
		popUp.SetActive (false);
	}
	public void WriteMatrixToFile() {
		string savedMap = PlayerPrefs.GetString(EncryptManager.getInstance().decode("NxwIECgTHQ=="));
		int[] array = Singleton.Instance().ConverStringToIntArray(savedMap);
		int[,] mapInput = Singleton.Instance().ConvertMatrix(array, UserLevelMap.maxILevelMap, UserLevelMap.maxJLevelMap);
		// The file is written from UserLevelMap.userMap. filePath stays null until CreatLevelFile
		// has run.
		Singleton.Instance().WriteMatrixToFile2(UserLevelMap.userMap,filePath);

		Debug.Log(EncryptManager.getInstance().decode("FR0EFgBSAgo="));
	}

	public void ReadFileTxt() {
		Debug.Log (Singleton.Instance ().ReadFileTXT (filePath));
	}
}

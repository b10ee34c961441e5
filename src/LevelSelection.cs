using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	public GameObject levelsContainer;
	public static int levelNo;
	public Sprite[] n_levelImages;
	public Sprite[] p_levelImages;
	public GameObject[] panels;
	public Text bestTimer;
	public float[] yPos;
	public Sprite[] levelImages_sprites;
	public Image levelImage;
	public AudioSource music_source;
	public AudioSource sound_source;

	void Start () {
		
		levelNo = PlayerPrefs.GetInt ("Levels");
		Debug.Log("Level NO = "+ levelNo);

		activatingPanels (0);
		selectedLevelImg (levelNo);
		levelImage.sprite = levelImages_sprites [levelNo];
		setBestTime (PlayerPrefs.GetFloat ("LevelTime" + levelNo));
		unlockAndRewardScenerio (levelNo);
		levelsContainer.transform.localPosition = new Vector3 (levelsContainer.transform.localPosition.x, yPos [levelNo], levelsContainer.transform.localPosition.z);

		music_source.volume = PlayerPrefs.GetFloat ("MusicValue");
		sound_source.volume = PlayerPrefs.GetFloat ("SoundValue");
	}

	void OnEnable () {

		#if UNITY_ANDROID
		if ( PluginsInitialization.isPluginInitialized )
			ConsoliAds.Instance.LoadRewarded ( 2 );
		#endif

		ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
	}

	public void GiveReward () {

		if(PluginsInitialization.isRewarded == false)
		{
			PlayerPrefs.SetInt ("Levels", PlayerPrefs.GetInt ("Levels") + 1);
			Start();
			PluginsInitialization.isRewarded = true;
		}
	}

	void OnDisable () {

		ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
	}

	void Update () {
		
		if(Time.fixedTime % 1 < 0.8)
		{
			levelsContainer.transform.GetChild (levelNo).GetComponent<Outline> ().enabled = false;
		}
		else{
			levelsContainer.transform.GetChild (levelNo).GetComponent<Outline> ().enabled = true;
		}
	}

	public void activatingPanels(int val){

		for (int i = 0; i < panels.Length; i++) {

			if (i == val) {
				panels [i].SetActive (true);
			} else {
				panels [i].SetActive (false);
			}
		}
	}

	void setBestTime (float time) {

		string minutes = Mathf.Floor (time / 60).ToString ("00");
		string seconds = Mathf.Floor (time % 60).ToString ("00");

		bestTimer.text = string.Format ("{0:0}:{1:00}", minutes, seconds);

	}


	public void btnSelect(){
		MianMenu.levelNo = levelNo;
		Application.LoadLevel (Application.loadedLevel + 1);
	}

	public void btnBack(){
		Application.LoadLevel (Application.loadedLevel - 1);
	}

	public void btnOk(){

		activatingPanels (0);
	}

	public void unlockAndRewardScenerio(int val){

		for (int i = 0; i < levelsContainer.transform.childCount; i++) {

			if( i <= val){
				levelsContainer.transform.GetChild (i).GetChild (0).gameObject.SetActive (false);
				levelsContainer.transform.GetChild (i).GetChild (1).gameObject.SetActive (false);
			}
			else{

				if (val <= 9 && i == (PlayerPrefs.GetInt ("Levels") + 1)) {
					
					levelsContainer.transform.GetChild (i).GetChild (0).gameObject.SetActive (false);
					levelsContainer.transform.GetChild (i).GetChild (1).gameObject.SetActive (true);
				}

				else {
					
					levelsContainer.transform.GetChild (i).GetChild (0).gameObject.SetActive (true);
					levelsContainer.transform.GetChild (i).GetChild (1).gameObject.SetActive (false);
				}
				
			}
		}
	}

	public void btnEvents(int val){

		#region this is for opened and rewarded Levels

		if (val <= PlayerPrefs.GetInt ("Levels")) {
			
			levelImage.sprite = levelImages_sprites [val];

			levelNo = val;

			selectedLevelImg (val);

		} 

		#endregion
		#region if User have to give reward to unlock next level

		else if  (val <= 9 && val == (PlayerPrefs.GetInt ("Levels") + 1) ) {

			#if UNITY_ANDROID
			if ( PluginsInitialization.isPluginInitialized )
			{
				ConsoliAds.Instance.ShowRewardedVideo ( 2 );
				
				PluginsInitialization.isRewarded = false;
			}
			#endif


		}

		#endregion
		#region for locked levels

		else {

			activatingPanels (1);

		}

		#endregion
	}

	void selectedLevelImg(int val){

		for (int i = 0; i < levelsContainer.transform.childCount; i++) {

			if (val == i) {
				
				levelsContainer.transform.GetChild (i).gameObject.GetComponent<Image> ().sprite = p_levelImages[i];
			} else {
				
				levelsContainer.transform.GetChild (i).gameObject.GetComponent<Image> ().sprite = n_levelImages[i];
				levelsContainer.transform.GetChild (i).gameObject.GetComponent<Outline> ().enabled = false;
			}
		}
	}
}

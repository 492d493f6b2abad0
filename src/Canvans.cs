/*
 * A persistent HUD and menu controller, reachable through the static instance. It survives scene
 * loads along with the input, background and player objects it references. Update counts the level
 * timer down, writes time, diamonds and score to text, triggers game over when time runs out
 * during play, and hides the joystick and jump button while any menu panel is shown. Button
 * handlers move between the start, level select, help, pause and end panels and load scenes named
 * "Map" plus PlayeMoveToLevel.currentLevel. Scores are fetched into PlayerInforsOnline at Start
 * and uploaded on demand.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One leaderboard row parsed from the score service: a name and a score.
/// </summary>
public class PlayerInfor
{
	public string PlayerName;
	public int PlayerScore;
}

public class Canvans : MonoBehaviour {

	//score variable
	int timeStart = 300;
	/// <summary>
	/// Time value the countdown is reset to whenever InFirtsGame is consumed in Update.
	/// </summary>
	public int Diamonds;

	public int Score;

	//time variable
	public float time;
	
	//image
	public Image TimeImage;
	public Image DiamondImage;
	public Image ScoreImage;
	
	//text
	public Text TimeText;
	public Text DiamondText;
	public Text ScoreText;
	
	string gameId = "427";

	/// <summary>
	/// While this is false, Play asks for confirmation instead of opening level select directly.
	/// </summary>
	public bool IsNewGame = true;

	public Image SelectLevel;
	public Image Help;
	public Image Help1;
	public Image Help2;

	public AudioClip Jump;
	public Image Jump2;
	public Image Jump3;

	public Image StartScreen;
	public Image PauseMenu;

	public Button Restart;
	public Button Music;

	public Sprite MusicOn;
	public Sprite MusicOff;

	public Sprite PauseOn;
	public Sprite PauseOff;

	public AudioClip TimeOffSound;

	public Button PauseButton;

	bool IsMusicOn;
	bool IsPause;

	public Text BossHealth;

	public Image Boss;
	public GameObject EventSys;
	public Image EndLevel;

	/// <summary>
	/// One-shot flag: the next Update resets time to timeStart and then clears it.
	/// </summary>
	public bool InFirtsGame;
	/// <summary>
	/// While true, the timer stops and Update copies time and score into TimeCurrent and
	/// ScoreCurrent every frame. PlayAgain, RestartButton and Home later restore from those copies.
	/// </summary>
	public bool EndLevelcheck;

	public GameObject BackGround;

	public List<PlayerInfor> PlayerInforsOnline;
	string strMark;

	string yourName;
	bool IsGameOver;

	public Text ErrorConnect;

	public GameObject ScoreSpawn;
	public Image BoardOnline;
	public Image highScoreOnline;

	/// <summary>
	/// Snapshot of the score and time taken when the level ended.
	/// </summary>
	int ScoreCurrent;
	float TimeCurrent;

	public GameObject EasyTouch;
	public GameObject Joy;
	public GameObject Virtual;
	public GameObject Control;
	public GameObject JumpButton;
	public Image GameOver;
	public Image Comfirm;

	public Image InputPanel;

	public bool GameStart;

	public static Canvans instance = null;

	public CharacterController2D Player;

	/// <summary>
	/// Sets this object as the singleton and marks it and the shared input, background and player
	/// objects to persist across scene loads, so level scenes reuse them. The stat panels start
	/// hidden until LoadLevel shows them.
	/// </summary>
	void Awake ()
	{
		IsMusicOn = true;
		if (instance == null)
		{
			//neu no vao day lan dau tien, 
			//thi instance se bang instance 
			//cua bien hien tai
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		
		//dong` lenh nay se khong bi huy
		//khi load scene moi
		DontDestroyOnLoad (gameObject);

		TimeImage.gameObject.SetActive(false);
		DiamondImage.gameObject.SetActive(false);
		ScoreImage.gameObject.SetActive(false);

		DontDestroyOnLoad(EventSys);

		DontDestroyOnLoad(BackGround);
		DontDestroyOnLoad(EasyTouch);
		DontDestroyOnLoad(Joy);
		DontDestroyOnLoad(Virtual);
		DontDestroyOnLoad(Control);
		DontDestroyOnLoad(Player);
		DontDestroyOnLoad(JumpButton);

		// Random.Range with int arguments excludes the upper bound, so the mark is between 1000
		// and 1999. It is drawn once and sent with every upload.
		strMark = UnityEngine.Random.Range(1000, 2000).ToString();
	}


	void Update()
	{
		// Escape on level select goes back to the start screen through Home, which also steps
		// currentLevel back by one.
		if (Input.GetKeyDown(KeyCode.Escape) && SelectLevel.gameObject.activeInHierarchy)
		{
			SelectLevel.gameObject.SetActive(false);
			StartScreen.gameObject.SetActive(true);
			Home();
		}
		else
		{
			// The display truncates the time, so 12.7 seconds shows as 12. The countdown runs on
			// scaled deltaTime, so pausing with timeScale 0 also stops it.
			TimeText.text = ((int)time).ToString ();
			if (EndLevelcheck == false)
				time -= Time.deltaTime;
			DiamondText.text = Diamonds.ToString ();
			ScoreText.text = Score.ToString ();

			if (InFirtsGame == true)
			{
				time = timeStart;
				InFirtsGame = false;
			}

			if (EndLevelcheck == true)
			{
				TimeCurrent = time;
				ScoreCurrent = Score;
			}
			
			// GameStart keeps game over from firing while in menus. IsGameOver lets this block run
			// once until Home clears it.
			if (time <= 0 && IsGameOver == false && GameStart == true)
			{
				TimeText.gameObject.SetActive(false);
				IsGameOver = true;
				GameStart = false;
				GameOver.gameObject.SetActive(true);
				AudioManager.instance.PlaySingle(TimeOffSound);
				AdsController.Instance.ShowFull();
				AdsController.Instance.ShowBanner();
			}

			if (Input.GetKeyDown(KeyCode.K))
			{
				Score = 1000;
				time = 1f;
			}
			
			if (StartScreen.gameObject.activeInHierarchy)
			{
				// Escape closes the online board first, then any open help page. Only when neither
				// is open does it destroy the persistent objects and this controller and load
				// scene index 6.
				if (Input.GetKeyDown(KeyCode.Escape))
				{
					if (highScoreOnline.gameObject.activeInHierarchy)
						OffHighScoreOn();
					else if (Help.gameObject.activeInHierarchy || Help1.gameObject.activeInHierarchy || Help2.gameObject.activeInHierarchy)
					{
						Help.gameObject.SetActive(false);
						Help1.gameObject.SetActive(false);
						Help2.gameObject.SetActive(false);
					}
					else
					{
						Destroy(EventSys);
						Destroy(BackGround);
						Destroy(EasyTouch);
						Destroy(Joy);
						Destroy(Virtual);
						Destroy(Control);
						Destroy(Player.gameObject);
						Destroy(JumpButton);
						
						Destroy(gameObject);
						Application.LoadLevel(6);
						MoreGameLoad.IsQuit = true;
					}
				}
			}
			// The on-screen controls are active only when none of these panels is showing.
			if (PauseMenu.gameObject.activeInHierarchy == true ||
				EndLevel.gameObject.activeInHierarchy == true ||
				GameOver.gameObject.activeInHierarchy == true ||
				StartScreen.gameObject.activeInHierarchy == true ||
				SelectLevel.gameObject.activeInHierarchy == true)
			{
				Joy.SetActive(false);
				JumpButton.SetActive(false);
			}
			else
			{
				Joy.SetActive(true);
				JumpButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Jumps when a normal jump is allowed. On double-jump levels it also jumps while
	/// Player.countJump is below 2 and increments that count.
	/// </summary>
	public void JumpShow()
	{
		if (Player.CanJump == true)
		{
			Player.Jump();
			AudioManager.instance.PlaySingle(Jump);
		}

		if (Player.CanJumpTwice == true && Player.GetComponent<Player>().countJump < 2)
		{
			Player.Jump();
			Player.GetComponent<Player>().countJump ++;
			AudioManager.instance.PlaySingle(Jump);
		}
	}

	public void Offjump2()
	{
		Jump2.gameObject.SetActive(false);
	}
	
	public void Offjump3()
	{
		Jump3.gameObject.SetActive(false);
	}

	void Start ()
	{
		PlayerInforsOnline = new List<PlayerInfor>();

		StartCoroutine (LoadScore ());
	}

	public void Play()
	{
		if (IsNewGame == true)
		{
			StartScreen.gameObject.SetActive(false);
			SelectLevel.gameObject.SetActive(true);
		}
		else
		{
			Comfirm.gameObject.SetActive(true);
		}
	}

	public void Continue()
	{
		StartScreen.gameObject.SetActive(false);
		SelectLevel.gameObject.SetActive(true);

		Comfirm.gameObject.SetActive(false);
	}

	public void ShowInput()
	{
		InputPanel.gameObject.SetActive(true);
	}

	public void OK()
	{
		UpLoadScore(yourName, Score);
		InputPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts over: sets the level to 0, zeroes the score and its snapshot, flags the timer for
	/// reset, and opens level select as a new game.
	/// </summary>
	public void No()
	{
		PlayeMoveToLevel.currentLevel = 0;
		
		InFirtsGame = true;
		ScoreCurrent = 0;
		Score = 0;

		StartScreen.gameObject.SetActive(false);
		SelectLevel.gameObject.SetActive(true);
		Comfirm.gameObject.SetActive(false);

		IsNewGame = true;
	}

	/// <summary>
	/// Pausing sets timeScale to 0, which also stops the countdown, shows the ads and swaps the
	/// sprite. Resuming hides the banner and sets timeScale back to 1.
	/// </summary>
	public void PauseButtonOnOff()
	{
		if (IsPause == false)
		{
			AdsController.Instance.ShowFull();
			AdsController.Instance.ShowBanner();
			PauseMenu.gameObject.SetActive(true);
			Time.timeScale = 0;
			IsPause = true;
			PauseButton.GetComponent<Image>().sprite = PauseOff;
		}
		else
		{
			AdsController.Instance.HideBanner();
			IsPause = false;
			PauseButton.GetComponent<Image>().sprite = PauseOn;
			PauseMenu.gameObject.SetActive(false);
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// AudioListener.pause silences all audio globally.
	/// </summary>
	public void OffOnMusic()
	{
		if (IsMusicOn == true)
		{
			AudioListener.pause = true;
			Music.GetComponent<Image>().sprite = MusicOff;
			IsMusicOn = false;
		}
		else
		{
			AudioListener.pause = false;
			Music.GetComponent<Image>().sprite = MusicOn;
			IsMusicOn = true;
		}
	}

	public void NextLevel()
	{
		SelectLevel.gameObject.SetActive(true);
		EndLevel.gameObject.SetActive(false);
	}

	public void OpenHelp()
	{
		Help.gameObject.SetActive(true);
	}

	public void HelpToHelp1()
	{
		Help.gameObject.SetActive(false);
		Help1.gameObject.SetActive(true);
	}

	public void Help1ToHelp2()
	{
		Help1.gameObject.SetActive(false);
		Help2.gameObject.SetActive(true);
	}

	public void OffHelp()
	{
		Help2.gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the scene for currentLevel and sets the player's jump rule, jump magnitude, help
	/// overlays and boss panel for that level. For example, level 3 turns on double jump, and
	/// levels 4 and 5 allow jumping anywhere with magnitude 12 and show the boss health.
	/// </summary>
	public void LoadLevel()
	{
		AdsController.Instance.HideBanner();
		Application.LoadLevel("Map" + PlayeMoveToLevel.currentLevel.ToString());
		SelectLevel.gameObject.SetActive(false);

		TimeImage.gameObject.SetActive(true);
		DiamondImage.gameObject.SetActive(true);
		ScoreImage.gameObject.SetActive(true);

		if (PlayeMoveToLevel.currentLevel == 1)
		{
			InFirtsGame = true;
		}
		EndLevelcheck = false;
		GameStart = true;
		IsNewGame = false;

		if (PlayeMoveToLevel.currentLevel == 1)
		{
			Player.Parameters.JumpRestrictions = ControllerParameters2D.JumpBehavior.CanJumpOnGround;
			Boss.gameObject.SetActive(false);
			Player.Parameters.JumpMagnitude = 15;
		}
		else if (PlayeMoveToLevel.currentLevel == 2)
		{
			Boss.gameObject.SetActive(false);
			Player.Parameters.JumpMagnitude = 13;
		}
		else if (PlayeMoveToLevel.currentLevel == 3)
		{
			Player.Parameters.JumpRestrictions = ControllerParameters2D.JumpBehavior.CanJumpTwice;
			Jump2.gameObject.SetActive(true);
			Boss.gameObject.SetActive(false);
		}
		else if (PlayeMoveToLevel.currentLevel == 4 || PlayeMoveToLevel.currentLevel == 5)
		{
			Player.Parameters.JumpRestrictions = ControllerParameters2D.JumpBehavior.CanJumpAnyWhere;
			Player.Parameters.JumpMagnitude = 12;
			Jump3.gameObject.SetActive(true);
			Boss.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Reloads the current scene and restores time and score from the end-of-level snapshot.
	/// Diamonds keep their value here, unlike in RestartButton.
	/// </summary>
	public void PlayAgain()
	{
		Application.LoadLevel(Application.loadedLevel);

		EndLevel.gameObject.SetActive (false);
		time = TimeCurrent;
		Score = ScoreCurrent;
		EndLevelcheck = false;
		GameStart = true;
		if (PlayeMoveToLevel.currentLevel == 1)
		{
			InFirtsGame = true;
		}
	}

	/// <summary>
	/// Reloads the scene, restores the snapshot and zeroes diamonds. It then toggles pause, so it
	/// resumes only when IsPause is already true.
	/// </summary>
	public void RestartButton()
	{
		Application.LoadLevel(Application.loadedLevel);
		
		time = TimeCurrent;
		Score = ScoreCurrent;
		Diamonds = 0;

		if (PlayeMoveToLevel.currentLevel == 1)
		{
			InFirtsGame = true;
		}

		PauseButtonOnOff();
	}

	/// <summary>
	/// Clears pause, shows the start screen, steps currentLevel back one and restores score and
	/// time from the snapshot. A snapshot time of zero or less becomes 9999. After a game over it
	/// also resets to a new game at level 0.
	/// </summary>
	public void Home()
	{
		TimeText.gameObject.SetActive(true);

		IsPause = false;
		PauseButton.GetComponent<Image>().sprite = PauseOn;
		PauseMenu.gameObject.SetActive(false);
		Time.timeScale = 1;

		StartScreen.gameObject.SetActive(true);

		GameOver.gameObject.SetActive(false);

		PlayeMoveToLevel.currentLevel--;

		JumpButton.SetActive(false);

		EndLevel.gameObject.SetActive(false);
		if (TimeCurrent <= 0)
		{
			time = 9999;
		}
		else
		{
			time = TimeCurrent;
		}
		Score = ScoreCurrent;
		Diamonds = 0;

		if (IsGameOver == true)
		{
			IsGameOver = false;
			IsNewGame = true;
			PlayeMoveToLevel.currentLevel = 0;
		}
	}

	/// <summary>
	/// Stores the typed name that OK later uploads.
	/// </summary>
	public void NewYourName(string newName)
	{
		yourName = newName;
	}

	/// <summary>
	/// Escapes the name and sends the score in the query string of a POST whose form holds one
	/// empty field. The request is not waited on, so the log line runs whatever the outcome.
	/// </summary>
	public void UpLoadScore(string name, int score)
	{
		name = WWW.EscapeURL(name);
		string _addURL = "http://push.scores.example:8089/sc/score.jsp?partner_id=" + 2 + "&game_id=" + gameId + "&score=" + score + "&name=" + name + "&mark=" + strMark;
		WWWForm _wf = new WWWForm();
		_wf.AddField("", "");
		new WWW(_addURL, _wf);
		Debug.Log("Up diem thanh cong");
	}

	/// <summary>
	/// Fetches the first page of scores. On success, each child of the last XML node is one row,
	/// with the name at child index 1 and the score at index 2, up to 4 rows. On error the list
	/// stays empty, so ShowHighScoreOnline shows ErrorConnect.
	/// </summary>
	IEnumerator LoadScore()
	{
		string url = "http://score.scores.example:8089/sc/GetDC?game_id="+ gameId + "&page=" + 1;
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			print(www.text);
			XmlDocument xml = new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the response are not
			// fetched.
			xml.XmlResolver = null;
			xml.LoadXml(www.text);
			
			XmlNodeList scores = xml.LastChild.ChildNodes;
			int max = Mathf.Min(4, scores.Count);
			for (int i = 0; i < max; i++)
			{
				XmlNode dataNode = scores[i];
				PlayerInfor infor = new PlayerInfor();
				infor.PlayerName = dataNode.ChildNodes[1].InnerText;
				infor.PlayerScore = System.Convert.ToInt32(dataNode.ChildNodes[2].InnerText);
				PlayerInforsOnline.Add(infor);
			}
		}
	}

	/// <summary>
	/// Takes a row from the pool and parents it under the board with worldPositionStays false, so
	/// it follows the board's local layout.
	/// </summary>
	public void LoadBoardOnline(int i)
	{
		PlayerInforScript scoreInfor = ScoreSpawn.Spawn().GetComponent<PlayerInforScript>();
		scoreInfor.transform.SetParent(BoardOnline.transform, false);
		scoreInfor.Set(PlayerInforsOnline[i]);
	}
	
	/// <summary>
	/// Each call spawns rows again. OffHighScoreOn is what recycles them when the board closes.
	/// </summary>
	public void ShowHighScoreOnline()
	{
		if (PlayerInforsOnline.Count > 0)
		{
			for (int i = 0; i < PlayerInforsOnline.Count; i++)
			{
				LoadBoardOnline(i);
			}
			ErrorConnect.gameObject.SetActive(false);
		}
		else
			ErrorConnect.gameObject.SetActive(true);
		
		highScoreOnline.gameObject.SetActive(true);
	}
	
	public void OffHighScoreOn()
	{
		highScoreOnline.gameObject.SetActive(false);
		foreach (Transform child in BoardOnline.transform)
		{
			child.gameObject.Recycle();
		}

	}
	
	public void Share()
	{
		Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&link=%22..app.LINK_RATE_APP..%22&redirect_uri=https://www.facebook.com");
	}

	/// <summary>
	/// Performs the same teardown as Escape on the start screen, but does not set
	/// MoreGameLoad.IsQuit.
	/// </summary>
	public void MoreGame()
	{
		Destroy(EventSys);
		
		Destroy(BackGround);
		Destroy(EasyTouch);
		Destroy(Joy);
		Destroy(Virtual);
		Destroy(Control);
		Destroy(Player.gameObject);
		Destroy(JumpButton);
		
		Destroy(gameObject);
		Application.LoadLevel(6);
	}
	
	public void Rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
	}
	
}

/*
 * Drives a more-games screen. Start fixes the camera aspect, hides the board and loads once.
 * LoadData shows a loading text, hides the Back and Reload buttons and starts RequestMoreGame with
 * a URL chosen for the platform. On success, up to four GameInfor slots are filled and their
 * images requested, the board is shown and the loading text is hidden. On a network error, an
 * empty list or an exception, Back and Reload reappear with a message, and LoadData can be called
 * again to retry. Back and Escape both return to scene 0 unless IsQuit is set, in which case the
 * application quits.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;

public class MoreGameLoad : MonoBehaviour
{
	public string BackSceneName = "Main";
	public string IdAppWp = "YOUR_WP_APP_ID";
	public string IdAppAndroid = "YOUR_ANDROID_APP_ID";
	public string IdAppIos = "YOUR_IOS_APP_ID";
	
	public List<GameInfor> GameInfors;
	public RuntimePlatform DefaultType;
	public bool CanChooseType = false;
	public Transform MoregameBoard;
	public Transform Loading;
	public GameObject ButtonBack;
	public GameObject ButtonReload;
	/// <summary>
	/// Static, so all instances share it and it keeps its value across scene loads. It decides
	/// whether leaving goes to the first scene or quits.
	/// </summary>
	public static bool IsQuit = false;
	void Start(){
		// Forces a 5:3 camera aspect, for example 800 by 480, whatever the screen's real shape.
		Camera.main.aspect = 1.6666666f; 
		MoregameBoard.gameObject.SetActive(false);
		LoadData();
	}
	/// <summary>
	/// Each call resets the UI to its loading state, so the same method serves the first load and
	/// any retry.
	/// </summary>
	public void LoadData(){
		Loading.GetComponent<Text>().text = "Loading...";
		ButtonBack.SetActive(false);
		ButtonReload.SetActive(false);
		string url_request = string.Empty;
		RuntimePlatform platform = Application.platform;
		if (CanChooseType)
		{
			platform = DefaultType;
		}
		// Any platform other than WP8, Android or iPhone uses the Android query.
		switch(platform)
		{
		case RuntimePlatform.WP8Player:
			url_request = "http://203.0.113.10:8088/tvs/ads?w=480&h=800&prf=window&pid="+ IdAppWp +"&l=1";
		break;
			
		case RuntimePlatform.Android:
			url_request = "http://moregames.example:8088/tvs/ads?w=480&h=800&prf=android&pid="+ IdAppAndroid +"&l=1";
		break;		
		
		case RuntimePlatform.IPhonePlayer:
			url_request = "http://203.0.113.10:8088/tvs/ads?prf=iphone&pid="+ IdAppIos +"&l=1";
		break;
		
		default:
			url_request = "http://moregames.example:8088/tvs/ads?w=480&h=800&prf=android&pid="+ IdAppAndroid +"&l=1";
		break;
		
		}
		print("Link request : " + url_request);
		
		StartCoroutine(RequestMoreGame(url_request));
		
	}
	
	IEnumerator RequestMoreGame(string link){
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("User-Agent", "Roblox/WinInet");
		WWW www = new WWW(link,null,headers);
		yield return www;
		try
		{
			if (www.error != null)
			{
				ButtonBack.SetActive(true);
				ButtonReload.SetActive(true);
				Loading.GetComponent<Text>().text = "No network. Please check your network!";
			}
			
			else
			{
				
				XmlDocument xml = new XmlDocument();
				xml.XmlResolver = null;
				xml.LoadXml(www.text);
				// Entries are the children of the document's last top-level node. Each entry's
				// first three children are read as name, image URL and link.
				XmlNodeList games =  xml.LastChild.ChildNodes;
				
				
				if (games.Count == 0){
					ButtonBack.SetActive(true);
					ButtonReload.SetActive(true);
					Loading.GetComponent<Text>().text = "No moregame!";
				}
				else
				{
					ButtonBack.SetActive(false);
					ButtonReload.SetActive(false);
					MoregameBoard.gameObject.SetActive(true);
					// At most four entries are shown, for example 6 gives 4 and 3 gives 3.
					// GameInfors must have at least that many slots.
					int maxIndex = games.Count > 4 ? 4 : games.Count;
					RuntimePlatform platform = Application.platform;
					if (CanChooseType)
					{
						platform = DefaultType;
					}
					print("Load thanh cong " + maxIndex);
					switch(platform)
					{
					case RuntimePlatform.Android:					
					for(int i = 0; i < maxIndex; i++){
						
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;						
						// The store link is the base URL plus the entry's link with "market:/"
						// removed.
						GameInfors[i].LinkGame = "https://play.google.com/store/apps" + dataNode.ChildNodes[2].InnerText.Replace("market:/",string.Empty); 
						print("Url " + GameInfors[i].ImageLink);
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;					
						
					case RuntimePlatform.WP8Player:
					for(int i = 0; i < maxIndex; i++){
						
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;																		
						// Removing "mid:" leaves only the id for the appid query value.
						GameInfors[i].LinkGame = "http://www.windowsphone.com/s?appid=" + dataNode.ChildNodes[2].InnerText.Replace("mid:",string.Empty);
						
						print("Url " + GameInfors[i].ImageLink);
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;					
					
					case RuntimePlatform.IPhonePlayer:
					for(int i = 0; i < maxIndex; i++){
						
						
						
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;						
						// iPhone links are used exactly as received.
						GameInfors[i].LinkGame = dataNode.ChildNodes[2].InnerText; 
						print("Url " + GameInfors[i].ImageLink);
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;		
					default:
					for(int i = 0; i < maxIndex; i++){						
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;																		
						GameInfors[i].LinkGame = "https://play.google.com/store/apps" + dataNode.ChildNodes[2].InnerText.Replace("market:/",string.Empty);
						print("Url " + GameInfors[i].ImageLink);
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;				
					}
					// The loading text is hidden only after every slot is filled. On failure it
					// stays visible and shows the error message.
					Loading.gameObject.SetActive(false);
				}
			}
		}
		catch(Exception)
		{
			// Hides the board so slots filled before an exception are not left on screen, then
			// offers Back and Reload.
			MoregameBoard.gameObject.SetActive(false);
			ButtonBack.SetActive(true);
			ButtonReload.SetActive(true);
			Loading.GetComponent<Text>().text = "No network. Please check your network!";
		}
	}
	
	/// <summary>
	/// Does the same as the Escape handler in Update. LoadLevel(0) loads the first scene in the
	/// build list.
	/// </summary>
	public void BackHomeScene()
	{		
		if(!IsQuit)
			Application.LoadLevel(0);
		else
			Application.Quit();
	}
	private void Update()
	{
		// The Android back key reports as Escape, so it follows the same IsQuit rule as the Back
		// button.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!IsQuit)
				Application.LoadLevel(0);
			else
				Application.Quit();
		}
	}
}

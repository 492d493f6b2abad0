/*
 * Repeatedly fetches a game list from a server and fills up to four ItemMore slots from it. Start
 * hides every slot and schedules LoadData. LoadData picks a request URL for the platform and
 * starts RequestMoreGame. That coroutine parses the XML reply and, for each entry, sets a slot's
 * name, image URL and store link, then starts the slot's image download. On a network error, an
 * empty list or any exception, this whole object is hidden.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;

public class LoadMore : MonoBehaviour
{
	public string BackSceneName = "game";
	public string IdAppWp = "YOUR_WP_APP_ID";
	public string IdAppAndroid = "YOUR_ANDROID_APP_ID";
	public string IdAppIos = "YOUR_IOS_APP_ID";
	public List<ItemMore> GameInfors;
	/// <summary>
	/// Replaces Application.platform, both for the request URL and for building links, but only
	/// when CanChooseType is true.
	/// </summary>
	public RuntimePlatform DefaultType;
	public bool CanChooseType = false;
	void Start(){
		foreach(ItemMore item in GameInfors){
			item.gameObject.SetActive(false);
		}
		// LoadData is invoked by its string name, so renaming the method silently stops the
		// schedule. The first call comes after 1 second, then one every 180 seconds.
		InvokeRepeating("LoadData", 1, 180);
	}
	public void LoadData(){
		string url_request = string.Empty;
		RuntimePlatform platform = Application.platform;
		if (CanChooseType)
		{
			platform = DefaultType;
		}
		// WP8, Android and iPhone each get their own query, and every other platform falls back to
		// the Android query.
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
		StartCoroutine(RequestMoreGame(url_request));
	}
	
	IEnumerator RequestMoreGame(string link){
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("User-Agent", "Roblox/WinInet");
		WWW www = new WWW(link,null,headers);
		yield return www;
		try	{
			if (www.error != null){
				gameObject.SetActive(false);
			}			
			else	{
				XmlDocument xml = new XmlDocument();
				xml.XmlResolver = null;
				xml.LoadXml(www.text);
				// Entries are the children of the document's last top-level node. Each entry's
				// first three children are read, in order, as name, image URL and link.
				XmlNodeList games =  xml.LastChild.ChildNodes;
				if (games.Count == 0){					
					gameObject.SetActive(false);
				}
				else	{
					// Hides every slot first, so slots left over from a longer earlier list do not
					// stay visible.
					foreach(ItemMore item in GameInfors){
						item.gameObject.SetActive(false);
					}
					// Caps the count at four, so 7 entries gives 4 and 2 gives 2. GameInfors is
					// indexed directly, so the list must hold at least that many slots.
					int maxIndex = games.Count > 4 ? 4 : games.Count;
					RuntimePlatform platform = Application.platform;
					if (CanChooseType)
					{
						platform = DefaultType;
					}
					switch(platform)
					{
					case RuntimePlatform.Android:					
					for(int i = 0; i < maxIndex; i++){						
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;						
						// Removes "market:/" from the entry's link and appends the rest to the
						// store base URL.
						GameInfors[i].LinkGame = "https://play.google.com/store/apps" + dataNode.ChildNodes[2].InnerText.Replace("market:/",string.Empty); 
						// The coroutine runs on this LoadMore component, not on the slot, so it
						// depends on this object staying active.
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;					
						
					case RuntimePlatform.WP8Player:
					for(int i = 0; i < maxIndex; i++){							
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;																		
						// Removes "mid:" so only the id remains as the appid value.
						GameInfors[i].LinkGame = "http://www.windowsphone.com/s?appid=" + dataNode.ChildNodes[2].InnerText.Replace("mid:",string.Empty);
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;					
					
					case RuntimePlatform.IPhonePlayer:
					for(int i = 0; i < maxIndex; i++){
						XmlNode dataNode = games[i];
						GameInfors[i].gameObject.SetActive(true);
						GameInfors[i].NameGame = dataNode.ChildNodes[0].InnerText;
						GameInfors[i].ImageLink = dataNode.ChildNodes[1].InnerText;						
						// iPhone entries use the link exactly as received.
						GameInfors[i].LinkGame = dataNode.ChildNodes[2].InnerText; 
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
						StartCoroutine(GameInfors[i].SetImage()); 
					}
					break;				
					}
				}
			}
		}
		catch(Exception ex)
		{
			gameObject.SetActive(false);
			print("Loi " + ex);
		}
	}
	
}

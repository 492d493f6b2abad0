/*
 * Holds one listed game's name, image URL and target link, loads that image into its own Image
 * component when SetImage runs as a coroutine, and opens the link when OnClick is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameInfor : MonoBehaviour
{
	public string NameGame;
	public string ImageLink;
	public string LinkGame;
	
	public Image ImageView;
	Sprite image;
	
	void Awake(){
		ImageView = GetComponent<Image>();		
	}
	public IEnumerator SetImage(){
		print(ImageLink);
		WWW www = new WWW(ImageLink);
		yield return www;
		
		Texture2D texture = www.texture;
		// Destroys the previous sprite and its texture first, so reloading does not keep the old
		// ones in memory.
		if (image != null)
		{
			Destroy(image.texture);
			Destroy(image);
		}
		image = Sprite.Create(texture, new Rect( 0,0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		ImageView.sprite = image;
	}	
	
	public void OnClick()
	{
		print("Clicked " + NameGame);
		Application.OpenURL(LinkGame);
	}
	
}

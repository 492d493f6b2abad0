/*
 * Works like GameInfor, but ImageView must be assigned in the inspector because Awake sets
 * nothing, and OnClick opens the link only when it is not empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemMore : MonoBehaviour
{
	public string NameGame;
	public string ImageLink;
	public string LinkGame;
	public Image ImageView;
	Sprite image;
	
	void Awake(){
		
	}
	public IEnumerator SetImage(){
		WWW www = new WWW(ImageLink);
		yield return www;
		
		Texture2D texture = www.texture;
		// The earlier sprite and texture are destroyed before the new sprite replaces them.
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
		if (LinkGame != string.Empty)
			Application.OpenURL(LinkGame);
	}
}

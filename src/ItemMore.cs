using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemMore : MonoBehaviour
{
	public string NameGame;
	public string ImageLink;
	public string LinkGame;
	public Image ImageView;
	
	void Awake(){
		
	}
	public IEnumerator SetImage(){
		WWW www = new WWW(ImageLink);
		yield return www;
		
		ImageView.sprite = Sprite.Create(www.texture, new Rect( 0,0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
	}	
	public void OnClick()
	{
		print("Clicked " + NameGame);
		if (LinkGame != string.Empty)
			Application.OpenURL(LinkGame);
	}
}

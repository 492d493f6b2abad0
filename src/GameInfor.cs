using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameInfor : MonoBehaviour
{
	public string NameGame;
	public string ImageLink;
	public string LinkGame;
	
	public Image ImageView;
	
	void Awake(){
		ImageView = GetComponent<Image>();		
	}
	public IEnumerator SetImage(){
		print(ImageLink);
		WWW www = new WWW(ImageLink);
		yield return www;
		
		ImageView.sprite = Sprite.Create(www.texture, new Rect( 0,0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
	}	
	
	public void OnClick()
	{
		print("Clicked " + NameGame);
		Application.OpenURL(LinkGame);
	}
	
}

using UnityEngine;
using UnityEngine.UI;

// A row of the online board.
public class PlayerInforScript : MonoBehaviour {

	public Text PlayerName;
	public Text PlayerScore;

	public void Set(PlayerInfor infor)
	{
		PlayerName.text = infor.PlayerName;
		PlayerScore.text = infor.PlayerScore.ToString();
	}
}

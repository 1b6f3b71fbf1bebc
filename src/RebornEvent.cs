/*
 * Handles the revive panel's two buttons: both hide the panel through its CanvasGroup, then Back
 * ends the game and Continue revives onto the next line and records the ad revive as 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class RebornEvent : MonoBehaviour {
	public Button Back;
	public Button Continue;
	public PlayerMove blobkcpointer;
	// Use this for initialization
	void Start () {
	
		Back.onClick.AddListener(()=>{
			this.GetComponent<CanvasGroup>().interactable=false;
			this.GetComponent<CanvasGroup>().blocksRaycasts=false;
			this.GetComponent<CanvasGroup>().alpha=0;
			blobkcpointer.JoinTheGameOver();
		});
		Continue.onClick.AddListener(()=>{
			this.GetComponent<CanvasGroup>().interactable=false;
			this.GetComponent<CanvasGroup>().blocksRaycasts=false;
			this.GetComponent<CanvasGroup>().alpha=0;
			blobkcpointer.turnNexLineFromReborn();
			UserData.setUseAdReBorn(1);
			//广告了
		});
	}
}

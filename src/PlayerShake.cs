using UnityEngine;

/// <summary>
/// Shakes or blinks the player marker's Image. A shake also shakes the main camera, and when it
/// ends it sets blockPointer.moveBegin.
/// </summary>
public class PlayerShake : MonoBehaviour {
	public PlayerMove blockPointer;
	Vector3 beginPoint;
	float curtime;
	public float _strengthX;
	public float _strengthY;
	public float _duration;
	bool isShake;
	bool isBlink;
	float BlinkDuration;
	float blinktemptime;
	// Use this for initialization
	void Start () {
		blockPointer=GameObject.Find ("blockPointer").GetComponent<PlayerMove> ();
	}
	
	public void RunOnceShakeAction(float duration,float strengthx,float strengthy)
	{
		
		this._strengthX = strengthx;
		this._strengthY = strengthy;
		this._duration = duration;
		// Each random offset is added to this position, and the marker returns to it when the
		// shake ends. A shake still running keeps the position it saved, and its time starts again.
		if (!isShake)
			beginPoint = transform.localPosition;
		isShake = true;
		curtime = 0;
		GameObject.Find ("Main Camera").GetComponent<CameraShake> ().RunShake ();
		
	}
	public void RunBlink(float duration){
		this.BlinkDuration = duration;
		isBlink = true;
	}
	// Update is called once per frame
	void Update () {
		if (isBlink) {
			blinktemptime+=Time.deltaTime;
			if(blinktemptime>=BlinkDuration){
				blinktemptime=0f;
				Color source=GetComponent<UnityEngine.UI.Image>().color;
				// Each period flips green and blue and forces alpha to 1, so white and red
				// alternate.
				GetComponent<UnityEngine.UI.Image>().color=new Color(source.r,1-source.g,1-source.b,1);
			}
		}
		if (isShake) {
			if(curtime<=_duration)
			{
				curtime+=Time.deltaTime;			
				float offsetX = fgRangeRand(-_strengthX, _strengthX);
				float offsetY = fgRangeRand(-_strengthY, _strengthY);
				Vector3 pos = beginPoint ;
				pos.x += offsetX;
				pos.y += offsetY;
				transform.localPosition = pos;
			}
			else{
				isShake=false;
				curtime=0;
				this.transform.localPosition=beginPoint;
				// Movement resumes only after the shake has ended and the marker is back at its
				// start point.
				blockPointer.moveBegin=true;
			}
		}
			
	}
	float fgRangeRand(float min,float max)
	{
		int rand1 = Random.Range(0, 32767);
		int rand2 = Random.Range(0, 32767);
		// rand2 is in 0..32766, so fRet is in [0,1) and the result never reaches max.
		float fRet = rand2 / 32767f;
		return (fRet*(max-min)+min);
	}
}

/*
 * While isBegin is set, spins the object and loops its scale between 1 and 0, each leg lasting
 * duration seconds.
 */
using UnityEngine;

public class RotateAndScale : MonoBehaviour {

	public float duration;
	public float rotatejiaodu;
	public bool isBegin;
	public float curtime;
	// Use this for initialization
	void Start () {
	
	}
	bool isSmall=true;
	// Update is called once per frame
	void Update () {
		if (isBegin) {
			
			transform.Rotate(0,0,Time.deltaTime*rotatejiaodu);
			if(isSmall){
				if(curtime<duration){
					curtime+=Time.deltaTime;
					// For example, duration 2 and curtime 0.5 give a scale of 0.75; each leg
					// finishes exactly at 0 or 1 and resets curtime.
					transform.localScale=new Vector3((duration-curtime)/duration,(duration-curtime)/duration,1);
				}else{
					transform.localScale=new Vector3(0,0,1);
					isSmall=!isSmall;
					curtime=0;
				}
			}else{
				if(curtime<duration){
					curtime+=Time.deltaTime;
					transform.localScale=new Vector3(curtime/duration,curtime/duration,1);
				}else{
					transform.localScale=new Vector3(1,1,1);
					isSmall=!isSmall;
					curtime=0;
				}

			}

		}
	}
}

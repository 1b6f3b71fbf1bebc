using UnityEngine;

public class TestMove : MonoBehaviour {

    private float UpdateTime = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Moves from (100,0) to (0,200) over about five seconds, then stops once UpdateTime passes
		// 1.
		if(UpdateTime<=1f)
        {
            UpdateTime += Time.deltaTime/5f;
            var _newx = Mathf.Lerp(100, 0, UpdateTime);
            var _newy = Mathf.Lerp(0, 200, UpdateTime);
            this.transform.localPosition = new Vector3(_newx, _newy,this.transform.localPosition.z);
        }
	}
}

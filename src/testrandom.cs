using UnityEngine;

public class testrandom : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		for (int i=0;i<10;i++)
        {
            // Integer Random.Range excludes the top value, so 50 to 59 are logged.
            Debug.Log("index==="+i+"random==="+UnityEngine.Random.Range(50, 60));
        }
	}
}

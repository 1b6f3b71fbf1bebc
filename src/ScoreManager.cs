using UnityEngine;

/// <summary>
/// Attached to a scene object but has no behaviour; Start is empty.
/// </summary>
public class ScoreManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
}

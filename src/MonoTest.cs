using UnityEngine;

public class MonoTest : MonoSingleton<MonoTest> {

    public int t = 100;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Logs the singleton's t every frame.
        Debug.Log(Instance().t.ToString());
	}
}

/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	
	void Start () {
		
	}
	void Update () {
		
	}
}

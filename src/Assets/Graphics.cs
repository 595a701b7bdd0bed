/*
 * Passes floats straight into the assigned terrain's tree distances and the global quality level.
 */
using UnityEngine;

public class Graphics : MonoBehaviour {

	public Terrain ground;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void treedistance(float number) {
		ground.treeDistance = number;
	}
	public void billdistance(float number){
		ground.treeBillboardDistance = number;
	}
	public void setGraphics(float index){
		// The float is rounded to the nearest whole quality level.
		QualitySettings.SetQualityLevel(Mathf.RoundToInt(index));
	}
}

/*
 * Looks up the line renderers of the x and y arousal axes by object name when the scene starts,
 * replacing whatever the inspector assigned; Update does no work.
 */
using UnityEngine;


public class positionAxes : MonoBehaviour {
	public Transform tf;
	public LineRenderer axisX;
	public LineRenderer axisY;
	public Vector3 posX1;
	public Vector3 posX2;
	public Vector3 posY;
	public Material edgesMaterial;
	private float zvalue;
	public Vector3 p;

	public Camera camera;

	public GameObject esfera;

	// Use this for initialization
	void Start () {


		axisX = GameObject.Find ("x axis arousal").GetComponent<LineRenderer> ();
		axisY = GameObject.Find ("y axis arousal").GetComponent<LineRenderer> ();

	}
	
	// Update is called once per frame
	void Update () {

	}
}

/*
 * Exposes two animation curves in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class EdgeAnimation : MonoBehaviour
{

	public AnimationCurve supAnim;
	public AnimationCurve infAnim;

	void Start ()
	{

	}
	void Update ()
	{

	}
}

using UnityEngine;

public class LoadingScript : MonoBehaviour
{
	public RectTransform rectComponent;
	/// <summary>
	/// Negative speed turns clockwise at 200 degrees per second, independent of frame rate.
	/// </summary>
	float rotateSpeed = -200f;

	// Update is called once per frame
	void Update () 
	{
		rectComponent.Rotate (0f, 0f, rotateSpeed * Time.deltaTime);
	}
}

/*
 * Each frame, sets the camera viewport height to the screen aspect divided by the width-to-height
 * design aspect.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour
{
	private Camera cam;
	public int width = 1334;
    public int height = 750;

	void Start ()
	{
		cam = GetComponent<Camera>();
	}

	void Update ()
	{
        float x = (Screen.width * 1.0f) / (width * 1.0f);
        float y = (Screen.height * 1.0f) / (height * 1.0f);

        cam.rect = new Rect(0, 0, 1, (x / y) + 0.001f);
    }
}

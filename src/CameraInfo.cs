/*
 * Holds a viewport rect, aspect and field-of-view offset for a camera; ActiveWithField sets the
 * field of view to baseField + field − 25.
 */
using UnityEngine;

public class CameraInfo
{
	private Rect rect;
	private float aspect;
	public float field;

	public CameraInfo(Rect rect, float aspect)
	{
		this.rect = rect;
		this.aspect = aspect;
	}

	public void Active(Camera camera)
	{
		camera.rect = rect;
		camera.aspect = aspect;
	}

	public void ActiveWithField(Camera camera, bool withField = false, float baseField = 25)
	{
		Active(camera);
		Debug.LogError("FIELD: " + this.field);
		if (withField)
		{
			camera.fieldOfView = baseField + this.field - 25;
		}
	}

}

// Stands in for FlyingText of FlyingText3D (third party): a new object with a TextMesh of the text.
using UnityEngine;

public static class FlyingText
{
	public static GameObject GetObject(string text, Vector3 position, Quaternion rotation)
	{
		var go = new GameObject();
		go.name = text;
		StandIn.AddComponent<TextMesh>(go).text = text;
		go.transform.position = position;
		go.transform.rotation = rotation;
		return go;
	}
}

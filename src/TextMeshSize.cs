using UnityEngine;

public class TextMeshSize : MonoBehaviour
{
    TextMesh textMesh;
    float textLength;
    // Start is called before the first frame update
    void Start()
    {
        textMesh = GetComponent<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        // Resizes only when the length changes, not on every frame.
        if (textLength != textMesh.text.Length)
        {
            // Longer text shrinks the characters: 12 characters give 0.17 − 0.08 = 0.09, and longer
            // text keeps the width of those 12 characters.
            textMesh.characterSize = textMesh.text.Length <= 12 ? 0.17f - ((textMesh.text.Length / 12f) * 0.08f) : 0.09f * 12f / textMesh.text.Length;
            textLength = textMesh.text.Length;
        }
    }
}

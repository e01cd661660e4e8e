using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// draws an outline around a text mesh by placing four offset copies of it behind the original
/// </summary>
public class OutlinedFont : MonoBehaviour
{

    private TextMesh _text;
    private List<TextMesh> _meshes = new List<TextMesh>();

    public Color outlineColor = Color.black;

    public float border;

    /// <summary>
    /// Start function, this will create 4 new textMeshes and parent them
    /// </summary>
    void Start()
    {

        // The outline copies take font, size, style and layout from this mesh once at start; later
        // changes to these are not copied.
        _text = GetComponent("TextMesh") as TextMesh;

        for (int i = 0; i < 4; i++)
        {
            GameObject go = new GameObject();
            go.name = transform.name + "Outline";
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;

            go.gameObject.AddComponent("TextMesh");
            TextMesh tx = go.GetComponent("TextMesh") as TextMesh;
            tx.font = _text.font;
            tx.fontSize = _text.fontSize;
            tx.fontStyle = _text.fontStyle;
            tx.anchor = _text.anchor;
            tx.alignment = _text.alignment;

            tx.color = outlineColor;

            go.renderer.material = renderer.material;
            // One step earlier in the render queue draws the outline copies behind the original
            // text.
            go.renderer.material.renderQueue = renderer.material.renderQueue - 1;


            _meshes.Add(tx);
        }
        // Offsets are in local units, so the outline width scales with the object.
        _meshes[0].transform.localPosition = new Vector2(border, border);

        _meshes[1].transform.localPosition = new Vector2(border, -border);

        _meshes[2].transform.localPosition = new Vector2(-border, border);

        _meshes[3].transform.localPosition = new Vector2(-border, -border);
    }

    /// <summary>
    /// This will set the outline text
    /// </summary>
    void Update()
    {
        // Only the text is copied each frame, so the outline follows text changes.
        foreach (TextMesh subText in _meshes)
        {
            subText.text = _text.text;
        }
    }
}

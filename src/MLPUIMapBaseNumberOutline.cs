/*
 * Draws an outline and a drop shadow around a TextMesh by cloning it into nine child objects.
 * Start creates the children, giving each a copy of the parent's material and its sorting layer.
 * Every LateUpdate copies the parent's text settings into each child and moves the child to a
 * pixel offset from the parent's screen position, converted back to world space through the main
 * camera. GetOffset supplies eight one-step ring directions and, for the ninth child, the shadow
 * offset.
 */
using UnityEngine;

public class MLPUIMapBaseNumberOutline : MonoBehaviour
{
    public bool resolutionDependant;

    private TextMesh textMesh;
    private MeshRenderer meshRenderer;
    public float pixelSize = 1;
    public Color outlineColor = Color.black;
    public Color shadowColor = Color.black;

    public Vector2 shadowOffset = Vector2.down;
    public Vector2 shadowScale = Vector2.one;

    /// <summary>
    /// When resolutionDependant is set, a screen width or height above this value doubles the
    /// offset; for example, 2048x1536 against 1024 moves each child 2 * pixelSize.
    /// </summary>
    public int doubleResolution = 1024;
    
    void Start()
    {
        textMesh = GetComponent<TextMesh>();
        meshRenderer = GetComponent<MeshRenderer>();

        // Nine children: indices 0 to 7 form the outline ring and index 8 is the shadow, matching
        // the cases in GetOffset.
        for (var i = 0; i < 9; ++i)
        {
            var go = new GameObject("outline", new System.Type[]{typeof(TextMesh)});
            go.transform.parent = transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            var m = go.GetComponent<MeshRenderer>();
            // Each child gets its own material instance built from the parent renderer's material.
            m.material = new Material(meshRenderer.material);
            m.castShadows = false;
            m.receiveShadows = false;
            m.sortingLayerID = meshRenderer.sortingLayerID;
            m.sortingLayerName = meshRenderer.sortingLayerName;
        }
    }

    void LateUpdate()
    {
        // Children are placed relative to this screen point, so the offsets below are measured in
        // screen pixels.
        var center = Camera.main.WorldToScreenPoint(transform.position);

        {
            // Outline alpha becomes the squared text alpha and is written back to the field; for
            // example, text alpha 0.5 gives outline alpha 0.25.
            var col = outlineColor;
            col.a = textMesh.color.a * textMesh.color.a;
            outlineColor = col;
        }

        for (var i = 0; i < transform.childCount; ++i)
        {
            var mesh = transform.GetChild(i).GetComponent<TextMesh>();

            // Only the last child in hierarchy order gets the shadow colour and scale; with the
            // nine children from Start that is index 8, which GetOffset maps to shadowOffset.
            if (transform.childCount != i + 1)
            {
                mesh.color = outlineColor;
            }
            else
            {
                mesh.color = shadowColor;
                mesh.transform.localScale = shadowScale;
            }

            mesh.text = textMesh.text;
            mesh.alignment = textMesh.alignment;
            mesh.anchor = textMesh.anchor;
            mesh.characterSize = textMesh.characterSize;
            mesh.font = textMesh.font;
            mesh.fontSize = textMesh.fontSize;
            mesh.fontStyle = textMesh.fontStyle;
            mesh.richText = textMesh.richText;
            mesh.tabSize = textMesh.tabSize;
            mesh.lineSpacing = textMesh.lineSpacing;
            mesh.offsetZ = textMesh.offsetZ;

            var doublePixel = resolutionDependant && ((Screen.width > doubleResolution || Screen.height > doubleResolution));

            // Example: i = 3 with pixelSize 1 and doublePixel true gives a delta of (2, -2, 0)
            // pixels.
            var delta = GetOffset(i) * (doublePixel ? 2f * pixelSize : pixelSize);
            var pos = Camera.main.ScreenToWorldPoint(center + delta);
            mesh.transform.position = pos;

            var r = transform.GetChild(i).GetComponent<MeshRenderer>();
            r.sortingLayerID = meshRenderer.sortingLayerID;
            r.sortingLayerName = meshRenderer.sortingLayerName;
        }
    }

    Vector3 GetOffset(int i)
    {
        // i % 9 folds any index above 8 back into the nine cases.
        switch (i % 9)
        {
            case 0:
                return new Vector3( 0f, 1f, 0f);
            case 1:
                return new Vector3( 1f, 1f, 0f);
            case 2:
                return new Vector3( 1f, 0f, 0f);
            case 3:
                return new Vector3( 1f, -1f, 0f);
            case 4:
                return new Vector3( 0f, -1f, 0f);
            case 5:
                return new Vector3(-1f, -1f, 0f);
            case 6:
                return new Vector3(-1f, 0f, 0f);
            case 7:
                return new Vector3(-1f, 1f, 0f);
            case 8:
                return new Vector3(shadowOffset.x, shadowOffset.y, 0f);
            default:
                return Vector3.zero;
        }
    }
}

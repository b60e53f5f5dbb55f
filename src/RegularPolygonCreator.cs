/*
 * Builds a new GameObject holding a filled regular polygon: a mesh fanned around its centre and a
 * renderer with its own copy of the material in the given colour. Size is the distance from the
 * centre to each corner.
 */
using UnityEngine;

public class RegularPolygonCreator
{
    public GameObject gameObject;
    /// <summary>
    /// The centre first, then the corners in order from +y, so vertices 1 onward are the outline.
    /// </summary>
    public Vector3[] vertices;

    public RegularPolygonCreator(string name, int sides, float size, Material material, Color colour)
    {
        vertices = new Vector3[sides + 1];
        int[] triangles = new int[sides * 3];
        for (int i = 0; i < sides; i++)
        {
            float angle = i * 360f / sides * Mathf.Deg2Rad;
            vertices[i + 1] = new Vector3(Mathf.Sin(angle) * size, Mathf.Cos(angle) * size, 0);
            triangles[i * 3 + 1] = i + 1;
            triangles[i * 3 + 2] = (i + 1) % sides + 1;
        }

        gameObject = new GameObject(name);
        gameObject.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, triangles = triangles };
        gameObject.AddComponent<MeshRenderer>().material = new Material(material) { color = colour };
    }
}

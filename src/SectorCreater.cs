using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds sector obstacles: a slice of a disc around the object's y axis, angle degrees wide from
/// +x towards +z, so that after a y rotation θ its middle lies at ObstacleManager's
/// GetVectorByAngle(θ - angle / 2).
/// </summary>
public class SectorCreater : Singleton<SectorCreater>
{
    private const int STEP_ANGLE = 10;

    private Material obstacleMat;
    private Material crushMat;
    private List<Vector3> vertices = new List<Vector3>();
    private List<int> triangles = new List<int>();

    public override void Initialize()
    {
        obstacleMat = ResourceManager.LoadResource<Material>("Materials/obstacle");
        crushMat = ResourceManager.LoadResource<Material>("Materials/crush");
    }

    /// <summary>
    /// width is the radius and thick the height, centred on y 0. Without a collider the piece is
    /// a crushed one and gets the crush material.
    /// </summary>
    public GameObject CreateCylinder(float width, int angle, float thick, bool addCollider = true)
    {
        vertices.Clear();
        triangles.Clear();
        Vector3 top = new Vector3(0, thick / 2, 0);
        Vector3 bottom = new Vector3(0, -thick / 2, 0);
        int steps = (angle + STEP_ANGLE - 1) / STEP_ANGLE;
        for (int i = 0; i < steps; i++)
        {
            Vector3 a = ArcPoint(width, angle * i / (float)steps);
            Vector3 b = ArcPoint(width, angle * (i + 1) / (float)steps);
            AddTriangle(top, b + top, a + top);
            AddTriangle(bottom, a + bottom, b + bottom);
            AddQuad(a + bottom, a + top, b + bottom, b + top);
        }
        Vector3 start = ArcPoint(width, 0);
        Vector3 end = ArcPoint(width, angle);
        AddQuad(bottom, top, start + bottom, start + top);
        AddQuad(end + bottom, end + top, bottom, top);

        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        GameObject obj = new GameObject("Sector");
        obj.AddComponent<MeshFilter>().mesh = mesh;
        obj.AddComponent<MeshRenderer>().material = addCollider ? obstacleMat : crushMat;
        if (addCollider)
        {
            obj.AddComponent<MeshCollider>().sharedMesh = mesh;
        }
        return obj;
    }

    private Vector3 ArcPoint(float radius, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(rad) * radius, 0, Mathf.Sin(rad) * radius);
    }

    // Unity's front faces are clockwise seen from outside.
    private void AddTriangle(Vector3 p0, Vector3 p1, Vector3 p2)
    {
        triangles.Add(vertices.Count);
        triangles.Add(vertices.Count + 1);
        triangles.Add(vertices.Count + 2);
        vertices.Add(p0);
        vertices.Add(p1);
        vertices.Add(p2);
    }

    private void AddQuad(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        AddTriangle(p0, p1, p2);
        AddTriangle(p2, p1, p3);
    }
}

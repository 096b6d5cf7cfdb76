/*
 * Builds a flat grid of _PointRes by _PointRes points into this object's MeshFilter, at start and
 * again on each Generate call, each time in a new Mesh. Every point becomes one triangle whose
 * three vertices share a position and differ only in their normals. Each point also gets a
 * Perlin-noise gray with random alpha and its distance from the origin in uv.x.
 */
using UnityEngine;

public class ParticleFloor : MonoBehaviour
{
    Mesh myMesh;

    public int _PointRes = 50;

	public float galaxySize = 10.0f;
	float starSize = 1.0f;
    public bool Save;

	// Use this for initialization
	void Start ()
    {
        myMesh = new Mesh();
        GenerateFloor();
        GetComponent<MeshFilter>().mesh = myMesh;

        Application.targetFrameRate = 60;
	}

    public void Generate()
    {
        myMesh = new Mesh();
        GenerateFloor();
        GetComponent<MeshFilter>().mesh = myMesh;
    }

    void GenerateFloor()
    {
        int totalPoints = _PointRes * _PointRes;
        int totalVerts = totalPoints * 3;

        Vector3[] vertices = new Vector3[totalVerts];
        Vector3[] normals = new Vector3[totalVerts];
        int[] triangles = new int[totalVerts];
        Color[] colors = new Color[totalVerts];
        Vector2[] uv = new Vector2[totalVerts];
       
        int count = 0;

        for(int x = 0; x < _PointRes; x++)
        {
            for(int z = 0; z < _PointRes; z++)
            {
                int current = count * 3;

                // Integer division centers the grid. With _PointRes 50, x runs from -25 to 24, and
                // scaling by galaxySize/_PointRes (10/50 = 0.2) gives -5 to 4.8.
                Vector3 center = new Vector3(x - _PointRes / 2, 0, z - _PointRes / 2);

                center *= galaxySize / _PointRes;

                float size = 1.73f * starSize;
                

                // The three corners coincide, so the triangle has no area from positions alone;
                // the normals set below are the only per-corner difference.
                vertices[current] = center;
                vertices[current + 1] = center;
                vertices[current + 2] = center;

                triangles[current] = current;
                triangles[current + 1] = current + 1;
                triangles[current + 2] = current + 2;

                normals[current] = new Vector3(-starSize, 0, -0.33333334f * size);
                normals[current + 1] = new Vector3(starSize, 0, -0.33333334f * size);
                normals[current + 2] = new Vector3(0, 0, 0.6666667f * size);

                // Neighbouring points get similar gray levels from the noise, but each point's
                // alpha is drawn independently.
                Color c = new Color(1, 1, 1) * Mathf.PerlinNoise(center.x * 0.1f + 10, center.z * 0.1f + 10);
                c.a = Random.Range(0.0f, 1.0f);

                colors[current] = c;
                colors[current + 1] = c;
                colors[current + 2] = c;

                Vector2 id = new Vector2(center.magnitude, 1);
                uv[current] = id;
                uv[current + 1] = id;
                uv[current + 2] = id;

                count++;
            }   
        }

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // mesh's current vertex count.
        myMesh.vertices = vertices;
        myMesh.normals = normals;
        myMesh.triangles = triangles;
        myMesh.colors = colors;
        myMesh.uv = uv;
        myMesh.name = "Particle Floor";
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
}

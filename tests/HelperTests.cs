/*
 * Places the example scenes' look, sound and capture helpers and checks what they do to
 * transforms, renderers, audio, meshes and files. Host.Start or Host.Play sets up each scene, and
 * the tests move the vehicle or camera and run lines to trigger each helper.
 */
using System.IO;
using StbImageSharp;
using UnityEngine;
using Xunit;

/// <summary>
/// The look and sound helpers where the example's scenes place them.
/// </summary>
public class HelperTests
{
	/// <summary>
	/// The angle between the object's forward direction and the direction to the target: 0 when
	/// facing it, 180 when facing directly away.
	/// </summary>
	static float Facing(Transform t, Vector3 target)
	{
		return Vector3.Angle(t.forward, target - t.position);
	}

	[Fact]
	public void ObjectHelpersTurnAndMoveTheirObjects()
	{
		Host.Start("TitleScreen");
		Host.Run("3");
		Transform title = Host.Find<AutoBounce>().transform;
		// The title swings by 10 × sin(time) degrees about the up axis.
		Assert.True(Quaternion.Angle(title.rotation, Quaternion.AngleAxis(10 * Mathf.Sin(Time.time), Vector3.up)) < 0.01f);

		GameObject plane = Host.Play("Micro1A");
		Transform cam = Camera.main.transform;
		Assert.True(Facing(Host.Find<LookAtCam>().transform, Host.Find<FollowCam>().transform.position) < 0.5f);
		Assert.True(Quaternion.Angle(Host.Find<MatchCameraOri>().transform.rotation, cam.rotation) < 0.01f);
		Transform prop = Host.Find<AutoRotate>().transform;
		Quaternion spin = prop.localRotation;
		Host.Run("1");
		// One line turns the propeller by 14.4 degrees.
		Assert.Equal(14.4f, Quaternion.Angle(spin, prop.localRotation), 1);

		plane.transform.position = new Vector3(23, 10, 25.1f);
		Host.Run("1");
		Vector3 shadow = Host.Find<CopyXZ>().transform.position;
		// With the plane at (23, 10, 25.1) the copy lands on (20, 1.05, 30): here X and Z go to
		// the nearest multiple of ten and the height stays fixed. The ToString comparison ignores
		// float noise below display precision.
		Assert.Equal(new Vector3(20, 1.05f, 30).ToString(), shadow.ToString());

		RingManager rings = Host.Find<RingManager>();
		for (int i = 0; i < 4; i++)
		{
			plane.transform.position = rings.transform.GetChild(i).position;
			Host.Run("2");
		}
		Transform indicator = rings._LandingIndicator.transform;
		// After all four rings the landing indicator points away from the camera, and it still
		// does after the plane moves 200 units.
		Assert.True(Facing(indicator, cam.position) > 179);
		plane.transform.position += new Vector3(200, 0, 0);
		Host.Run("2");
		Assert.True(Facing(indicator, cam.position) > 179);
	}

	[Fact]
	public void FlareShowsInViewAndShrinksAwayWhenBlocked()
	{
		GameObject plane = Host.Play("Micro1A");
		CamFlare flare = Host.Find<CamFlare>();
		Host.Run("20");
		Assert.True(flare.GetComponent<MeshRenderer>().enabled);
		Assert.Equal(1, flare.transform.localScale.x);

		// At the landing zone the hill beyond it stands between the camera and the sun.
		plane.transform.position = new Vector3(0, 2, 800);
		// The flare is still visible three lines after it becomes blocked and gone after twenty
		// more, so it shrinks over time rather than disappearing at once.
		Host.Run("3");
		Assert.True(flare.GetComponent<MeshRenderer>().enabled);
		Host.Run("20");
		Assert.False(flare.GetComponent<MeshRenderer>().enabled);

		plane.transform.position = new Vector3(0, 2, 0);
		Host.Run("20");
		Assert.True(flare.GetComponent<MeshRenderer>().enabled);
		// Turning the flare's parent to face world forward also hides it.
		flare.transform.parent.rotation = Quaternion.LookRotation(Vector3.forward);
		Host.Run("20");
		Assert.False(flare.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void WindFollowsCameraSpeedAndPausesWithTheGame()
	{
		Host.Play("Micro1A");
		AudioSource wind = Host.Find<CameraWindSound>().GetComponent<AudioSource>();
		Host.Run("100");
		// At rest the wind is near silent; once moving, its volume is 0.01 × vehicle speed.
		Assert.True(wind.volume < 0.01f);
		Host.Run("400 Fire1");
		float speed = Host.Find<Vehicle>().GetComponent<Rigidbody>().velocity.magnitude;
		Assert.Equal(speed * 0.01f, wind.volume, 1);
		// Pausing stops the wind, and Fire1, the pause menu's first item, resumes both the game
		// and the sound.
		Host.Run("1 Menu", "1");
		Assert.False(wind.isPlaying);
		Host.Run("1 Fire1", "1");
		Assert.True(wind.isPlaying);
	}

	[Fact]
	public void ParticleFloorBuildsItsGridMesh()
	{
		Host.Start("TitleScreen");
		Host.Run("1");
		Mesh mesh = Host.Find<ParticleFloor>().GetComponent<MeshFilter>().mesh;
		// Each of the 50 × 50 grid points takes three vertices and three indices.
		Assert.Equal(50 * 50 * 3, mesh.vertices.Length);
		Assert.Equal(50 * 50 * 3, mesh.triangles.Length);
		Assert.Equal(new Vector3(-5, 0, -5).ToString(), mesh.vertices[0].ToString());
		// Points run from −5 to 4.8 in steps of 10/50 = 0.2, and a point's third vertex sits where
		// its first does.
		Assert.Equal(new Vector3(4.8f, 0, 4.8f).ToString(), mesh.vertices[mesh.vertices.Length - 1].ToString());
		Assert.Equal(mesh.vertices[0].ToString(), mesh.vertices[2].ToString());
		Assert.True(Host.Find<ParticleFloor>().GetComponent<MeshRenderer>().enabled);
		ParticleFloor floor = Host.Find<ParticleFloor>();
		// Changing _PointRes only takes effect when Generate is called.
		floor._PointRes = 10;
		floor.Generate();
		Assert.Equal(10 * 10 * 3, floor.GetComponent<MeshFilter>().mesh.vertices.Length);
	}

	[Fact]
	public void SkyCaptureWritesSixPngFaces()
	{
		// Moving dataPath to a new temp folder keeps the captured faces away from other tests'
		// output.
		Application.dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Host.Start("SkyCapture");
		Host.Run("1");
		string[] files = Directory.GetFiles(Path.Combine(Application.dataPath, "Tex", "Skys"), "Sky_*.png");
		Assert.Equal(6, files.Length);
		ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(Application.dataPath, "Tex", "Skys", "Sky_NegativeY.png")));
		Assert.Equal(64, image.Width);
		Assert.Equal(64, image.Height);
		Color sky = Host.Find<RenderToCube>().GetComponent<Camera>().backgroundColor;
		// The last byte of the decoded NegativeY face equals the camera's background blue scaled
		// to 0–255.
		Assert.Equal((byte)System.Math.Round(sky.b * 255), image.Data[image.Data.Length - 1]);
	}

	[Fact]
	public void DepthCameraCopiesEachFrameThroughItsMaterial()
	{
		Host.Play("Micro1A");
		Camera cam = Host.Find<EarlyDepthCamera>().GetComponent<Camera>();
		Assert.True((cam.depthTextureMode & DepthTextureMode.DepthNormals) != 0);
		cam.targetTexture = new RenderTexture(8, 8, 24);
		cam.backgroundColor = new Color(1, 0, 0);
		Host.Run("1");
		// A red background rendered to an 8 × 8 target reaches the corner pixel after being copied
		// through the material.
		Assert.Equal(new Color(1, 0, 0), cam.targetTexture.GetPixel(7, 7));
	}
}

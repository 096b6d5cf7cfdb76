/*
 * On Start, renders the attached camera into the assigned cubemap and writes each of its six faces
 * as a vertically flipped PNG named after the cubemap and face under the project's Tex/Skys
 * folder.
 */
using UnityEngine;
using System.IO;

public class RenderToCube : MonoBehaviour 
{
	public Cubemap cubemap;

	// Use this for initialization
	void Start () 
	{
		GetComponent<Camera>().RenderToCubemap(cubemap);
		Save();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void Save()
{
	Texture2D output = new Texture2D(cubemap.width, cubemap.height, TextureFormat.RGB24, false);

	var faces = new CubemapFace[]
	{
		CubemapFace.PositiveX, CubemapFace.NegativeX,
		CubemapFace.PositiveY, CubemapFace.NegativeY,
		CubemapFace.PositiveZ, CubemapFace.NegativeZ
	};
	foreach (var face in faces)
	{
		// copy pixels
		output.SetPixels(cubemap.GetPixels(face));

		Texture2D flipped = flipTex(output);
		var file = (Application.dataPath + "/Tex/Skys/" + cubemap.name + "_" + face + ".png");
		File.WriteAllBytes(file, flipped.EncodeToPNG());
	}
}

Texture2D flipTex(Texture2D inTex)
{
	// Destination row j reads source row height-1-j, so in a 256-high face row 0 comes from row
	// 255.
	Texture2D returnTex = new Texture2D(inTex.width, inTex.height,TextureFormat.RGB24, false);
	for (int i = 0; i < inTex.width; i++)
	{
		for (int j = 0; j < inTex.height; j++)
		{
			returnTex.SetPixel(i,j,inTex.GetPixel(i,inTex.height-j-1));
	
		}
	}
	return returnTex;
}

}

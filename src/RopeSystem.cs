/*
 * Lays five Node transforms along a sagging line between Obj1 and Obj2: the ends sit on the
 * objects, the quarter points hang 5 units below the straight line and the midpoint 7, while the
 * object itself moves to the midpoint.
 */
using UnityEngine;

public class RopeSystem : MonoBehaviour 
{
	public Transform Obj1,Obj2;
	
	public Transform[] Node;
	
	public SkinnedMeshRenderer _renderer;
	
	void Update () 
	{
		Vector3 pos1 = Obj1.position;
		Vector3 pos2 = Obj2.position;
		
		transform.position = (pos1+pos2)*0.5f;
		
		Node[0].position = Obj1.position;
		Node[1].position = Obj1.position*0.75f+Obj2.position*0.25f + Vector3.down*5;
		Node[2].position = Obj1.position*0.5f +Obj2.position*0.5f + Vector3.down*7;
		Node[3].position = Obj1.position*0.25f +Obj2.position*0.75f + Vector3.down*5;
		Node[4].position = Obj2.position;
		
		_renderer.localBounds = new Bounds(Vector3.zero,Vector3.one*100);
	}
	
	void OnWillRenderObject()
	{
		// Repeats the layout just before rendering so the rope matches end positions that changed
		// after Update.
		Vector3 pos1 = Obj1.position;
		Vector3 pos2 = Obj2.position;
		
		transform.position = (pos1+pos2)*0.5f;
		
		Node[0].position = Obj1.position;
		Node[1].position = Obj1.position*0.75f+Obj2.position*0.25f + Vector3.down*5;
		Node[2].position = Obj1.position*0.5f +Obj2.position*0.5f + Vector3.down*7;
		Node[3].position = Obj1.position*0.25f +Obj2.position*0.75f + Vector3.down*5;
		Node[4].position = Obj2.position;
		
		_renderer.localBounds = new Bounds(Vector3.zero,Vector3.one*100);
	}
}

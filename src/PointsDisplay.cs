/*
 * Rewrites the attached TextMesh each frame with the grade for the rings collected, that grade's
 * wings text and a collected/maximum ring count.
 */
using UnityEngine;

public class PointsDisplay : MonoBehaviour 
{
	GameManager _manager;
	
	RingManager _ringMan;
	
	TextMesh _text;
	
	public bool PostGame=false;
	// Use this for initialization
	void Start () 
	{
		_manager = FindObjectOfType<GameManager>();
		_ringMan = FindObjectOfType<RingManager>();
		
		_text = GetComponent<TextMesh>();
	}
	
	void Update()
	{
		int Points = _manager.GetMaxPoints();
		GameManager.Grading PointsGrade = _manager.GetGrade(_ringMan.GetNumRingsCollected());
		_text.text = PointsGrade + "\n" + _manager.GradeToWings(PointsGrade) + "\n ( " +_ringMan.GetNumRingsCollected() +"/"+Points+" rings )" ;
	}

}

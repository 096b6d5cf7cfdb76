/*
 * Writes the elapsed play time as whole seconds. With PostGame set, it writes the grade, its wings
 * and time against the level target instead.
 */
using UnityEngine;

public class TimeDisplay : MonoBehaviour
{
    GameManager _manager;
    TextMesh _text;
    public bool PostGame;

	// Use this for initialization
	void Start ()
    {
        _manager = FindObjectOfType<GameManager>();
        _text = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Get Time
        float time = _manager.GetPlayTime();

        // Flooring truncates the time, so 42.7 seconds shows as 42.
        int seconds = Mathf.FloorToInt(time);

        if (PostGame)
        {
            float target = _manager.GetLevelTarget();

            int wSeconds = Mathf.FloorToInt(target);

            GameManager.Grading grade = _manager.GetGrade(time);

            _text.text = grade + "\n" + _manager.GradeToWings(grade) + "\n" + " ( " + seconds + "/" + wSeconds + " sec )";
        }
        else
        {
            _text.text = "Time: " + seconds;
        }
	}
}

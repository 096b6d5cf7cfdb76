/*
 * Moves a highlight over menu items with the stick and activates the highlighted one on Fire1,
 * playing select and accept sounds. Each frame every item is deselected and the current one
 * reselected. Movement wraps around, and a static stored index restores the position after a scene
 * reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSelector : MonoBehaviour
{
	public MenuItemButton[] _items;
	int _currentItem = 0;

	public bool storeSelection = false;
	static int _lastSelection = 0;

	public static void ResetStoredSelection()
	{
		_lastSelection = 0;
	}

	public int GetCurrentSelection()
	{
		return _currentItem;
	}

	public int rowBase = 3;
	public bool SwapXY = false;
	SoundEffectManager _sounds;

	// Start is called before the first frame update
	void Start()
    {
		_sounds = FindObjectOfType<SoundEffectManager>();

		if (storeSelection)
		{
			_currentItem = _lastSelection;
		}

		// Capping rowBase at the item count means one wrap step is always enough: stepping back a
		// row from 0 never drops below minus the count.
		if (rowBase >= _items.Length)
		{
			rowBase = _items.Length;
		}
	}

	/// <summary>
	/// Acts as an edge trigger: a held stick moves one step and no further until it returns inside
	/// the threshold.
	/// </summary>
	bool gate = false;

	// Update is called once per frame
	void Update()
	{
		int prevItem = _currentItem;

		float AnalogJoyTreshHold = 0.1f;
		// With SwapXY, vertical input steps single items and horizontal input steps whole rows.
		if (SwapXY)
		{

			if (Input.GetAxis("Vertical") > AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem--;
				}
				gate = true;
			}
			else if (Input.GetAxis("Vertical") < -AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem++;
				}
				gate = true;
			}
			else if (Input.GetAxis("Horizontal") > AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem += rowBase;
				}
				gate = true;
			}
			else if (Input.GetAxis("Horizontal") < -AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem -= rowBase;
				}
				gate = true;
			}
			else
			{
				gate = false;
			}
		}
		else
		{
			if (Input.GetAxis("Horizontal") > AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem++;
				}
				gate = true;
			}
			else if (Input.GetAxis("Horizontal") < -AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem--;
				}
				gate = true;
			}
			else if (Input.GetAxis("Vertical") > AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem -= rowBase;
				}
				gate = true;
			}
			else if (Input.GetAxis("Vertical") < -AnalogJoyTreshHold)
			{
				if (!gate)
				{
					_currentItem += rowBase;
				}
				gate = true;
			}
			else
			{
				gate = false;
			}
		}

		// Wraps both ways: with 5 items and rowBase 3, item 1 moved up gives -2 and then 3, while
		// item 4 moved down gives 7 and then 2.
		if (_currentItem < 0)
		{
			_currentItem += _items.Length;
		}
		_currentItem = (_currentItem % _items.Length);

		for (int i = 0; i < _items.Length; i++)
		{
			_items[i].DeSelect();
		}

		_items[_currentItem].Select();

		if (prevItem != _currentItem)
		{
			_sounds.PlayOneShot(SoundEffectManager.eSoundEffect.Select);
		}

		if (Input.GetButtonDown("Fire1"))
		{
			_items[_currentItem].Activate();

			_sounds.PlayOneShot(SoundEffectManager.eSoundEffect.Accept);
		}

		if (storeSelection)
		{
			_lastSelection = _currentItem;
		}
	}
}

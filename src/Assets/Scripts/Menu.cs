/*
 * Keyboard main menu. Up and down arrows move a selection index between 1 and 3 and slide the dice
 * marker to that entry's height. Return starts the Main scene, toggles music or opens a web page.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	public GameObject dices;
	public GameObject musicOn;
	public GameObject musicOff;
	private AudioSource audioSource;

	private int index = 1;

	void Awake()
	{
		audioSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();
	}

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			if (index < 3)
			{
				index++;
				UpdateDices();
			}
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (index > 1)
			{
				index--;
				UpdateDices();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			switch (index)
			{
				case 1: Application.LoadLevel("Main");
					break;

				case 2: ToggleSound();
					break;

				case 3: Application.OpenURL("http://www.dicestudio.example");
					break;
			}
		}
	}

	/// <summary>
	/// GlobalVars.isMute is static, so the choice carries into the Main scene, where
	/// GameController.InitSound reads it; the icons are set from the value before it flips.
	/// </summary>
	private void ToggleSound()
	{
		musicOn.SetActive(!GlobalVars.isMute);
		musicOff.SetActive(GlobalVars.isMute);
		GlobalVars.isMute = !GlobalVars.isMute;
		if (!GlobalVars.isMute)
		{
			audioSource.Play();
		}
		else
		{
			audioSource.Stop();
		}
	}

	private void UpdateDices()
	{
		Vector3 position = dices.transform.position;
		switch (index)
		{
			case 1: position.y = 15.3f;
				break;
			case 2: position.y = 12.0f;
				break;
			case 3: position.y = 8.53f;
				break;
		}
		dices.transform.position = position;
	}
}

/*
 * Treats the child ButtonImage objects as a one-of-many selector. Awake numbers the children by
 * their order in the hierarchy, and ChangeToggleBtn turns on only the child at the given index.
 * OnOpenSettings uses m_toggleType to pick the child that matches either Globals.playTime or
 * Globals.Language. An empty language falls back to "de".
 */
using UnityEngine;

public class ToggleChange : MonoBehaviour {

	public enum ToggleType
	{
		PlayTime = 0,
		Languages
	}

	public ToggleType m_toggleType;

	void Awake () 
	{
		SetBtnIds();
	}

	void SetBtnIds()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).GetComponent<ButtonImage>().SetBtnID(i);
		}
	}

	public void ChangeToggleBtn(int _btnId)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			if(_btnId == i)
			{
				transform.GetChild(i).GetComponent<ButtonImage>().ChangeState(true);
			}	
			else
			{
				transform.GetChild(i).GetComponent<ButtonImage>().ChangeState(false);
			}
		}
	}

	public void OnOpenSettings()
	{
		int playTime = 0;

		if(Globals.playTime != 0)
		{
			playTime = (int) Globals.playTime;
		}

		string language = "de";

		if(Globals.Language != System.String.Empty)
		{
			language = Globals.Language;
		}

		if(m_toggleType == ToggleType.PlayTime)
		{
			// Play times 60..180 in steps of 30 select buttons 0..4. Any other value, including 0
			// when unset, changes no button.
			switch(playTime)
			{
			case 60 : ChangeToggleBtn(0);
				break;
			case 90 : ChangeToggleBtn(1);
				break;
			case 120 : ChangeToggleBtn(2);
				break;
			case 150 : ChangeToggleBtn(3);
				break;
			case 180 : ChangeToggleBtn(4);
				break;
			}
		}
		
		if(m_toggleType == ToggleType.Languages)
		{
			// "de", "en" and "es" select buttons 0, 1 and 2; any other string changes no button.
			switch(language)
			{
			case "de" : ChangeToggleBtn(0);
				break;
			case "en" : ChangeToggleBtn(1);
				break;
			case "es" : ChangeToggleBtn(2);
				break;
			}
		}
	}
}

using UnityEngine;

public class quitdemo : MonoBehaviour
{
	void OnClick()
	{
		#if !UNITY_WEBPLAYER
		{
			Application.Quit();
		}
		#endif
		}
	
	void OnHover(bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
	}
}

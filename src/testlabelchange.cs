using UnityEngine;

public class testlabelchange : MonoBehaviour {

	public GameObject olabel;
	
	// Update is called once per frame
	void Update () {
	
		// Sets the label text when Escape is pressed; olabel needs a UILabel.
		if (Input.GetKeyDown(KeyCode.Escape)){
			

			UILabel thislabel;
			thislabel = olabel.GetComponent<UILabel>();
			thislabel.text = "BOOYAH";
		}
	}
}

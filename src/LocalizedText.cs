using UnityEngine;

public class LocalizedText : MonoBehaviour {
	public string localizedText;
	public int referenceIndex = -1;
	public float[] scaleAdjust = new float[]{1f,1f,1f,1f,1f,1f};
	
	//For optimization, so instead of updating every frame
	public bool shouldRefresh = true;
	
	// A text that was hidden while the language changed redraws when it is shown again.
	void OnEnable()
	{
		shouldRefresh = true;
	}
	
	void Update()
	{
		if(shouldRefresh)
		{
			RefreshString();
			// The flag is cleared even when the index is unset, so the error logs only once. Set
			// it again to reload.
			shouldRefresh = false;
		}
	}
	
	void RefreshString()
	{
		if(referenceIndex == -1)
		{
			Debug.LogError(localizedText+" - Reference Index not set!\nPlease Assign a reference index.");
			return;
		}
		
		localizedText = MainControl.LocalizedString[referenceIndex];
		
		tk2dTextMesh textObj = GetComponent<tk2dTextMesh>();
		
		if(textObj != null)
		{
			// Each language has one scaleAdjust entry, chosen by the selected language's integer
			// value.
			transform.localScale = new Vector3(scaleAdjust[(int)MainControl.selectedLanguage],scaleAdjust[(int)MainControl.selectedLanguage],scaleAdjust[(int)MainControl.selectedLanguage]);
			textObj.text = localizedText;
			textObj.Commit();
		}
	}
}

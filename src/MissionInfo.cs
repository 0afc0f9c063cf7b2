/*
 * Fills four tk2d text meshes with a package's name, reward, destination and classification,
 * committing each one so it shows the new text.
 */
using UnityEngine;

public class MissionInfo : MonoBehaviour
{
	public tk2dTextMesh packageName;
	public tk2dTextMesh packageReward;
	public tk2dTextMesh packageDestination;
	public tk2dTextMesh packageClassification;
	
	public void ConfigureMissionInfo(string _name , string _reward, string _destination, string _classification)
	{

		packageName.text = _name;
	    packageName.Commit();
		packageReward.text = _reward;
		packageReward.Commit();
		packageDestination.text = _destination;
	    packageDestination.Commit();
		packageClassification.text =_classification;
		packageClassification.Commit();
	}
}

/*
 * When a collider tagged objTag ("Clouds" by default) enters this trigger it is sent
 * InPlayerRange, and when it leaves it is sent OutOfPlayerRange, both through SendMessage.
 */
using UnityEngine;

public class DistanceDetection : MonoBehaviour
{
	public string objTag = "Clouds";
    private void OnTriggerEnter(Collider col)
    {
        if (col.collider.gameObject.tag == objTag)
        {
            col.collider.gameObject.SendMessage("InPlayerRange");
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.collider.gameObject.tag == objTag)
        {
            col.collider.gameObject.SendMessage("OutOfPlayerRange");
        }
    }
}

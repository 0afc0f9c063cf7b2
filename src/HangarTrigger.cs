/*
 * Sets onHangar while an object carrying AirplaneControl is inside this trigger and sends that
 * object OnHangar with true or false. The flag is a single bool, so with two airplanes inside, the
 * first one to leave clears it.
 */
using UnityEngine;

public class HangarTrigger : MonoBehaviour
{
    public bool onHangar = false;

    private void OnTriggerEnter(Collider col)
    {
        if (col.collider.gameObject.GetComponent<AirplaneControl>())
        {
            onHangar = true;
            col.gameObject.SendMessage("OnHangar", true);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.collider.gameObject.GetComponent<AirplaneControl>())
        {
            onHangar = false;
            col.gameObject.SendMessage("OnHangar", false);
        }            
    }
}

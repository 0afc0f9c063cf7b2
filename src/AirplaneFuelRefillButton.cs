/*
 * Tells the HUD which airplane type this button selects for refill.
 */
using UnityEngine;

public class AirplaneFuelRefillButton : MonoBehaviour {

    public InGame_HUD inGameHud;
    public AirplaneControl.AirplaneType m_type;

    void SelectThisAirplane()
    {
        inGameHud.SelectAirplaneToRefill(m_type);
    }
}

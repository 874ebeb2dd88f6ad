using UnityEngine;

/// <summary>
/// The lobby's mission alarm: its mark shows while MissionManager holds a completed mission not yet
/// acknowledged.
/// </summary>
public class LobbyScene_Alarm : MonoBehaviour
{
    public GameObject m_pMissionAlarm;

    public void CompleteMissionCheck()
    {
        m_pMissionAlarm.SetActive(MissionManager.GetInst().GetCheckedMissionComplete() != null);
    }
}

using System.Collections.Generic;
using ChemiJson;
using UnityEngine;

/// <summary>
/// The tutorial: its steps in order and its own missions. isEnable stays false unless a tutorial
/// runs.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public class TutorialStepData
    {
        public int m_iStep;
    }

    private static TutorialManager m_Instance = null;

    public bool isEnable = false;
    public List<TutorialStepData> m_lStepDataList = new List<TutorialStepData>();
    public List<MissionManager.MissionData> m_lMissionDataList = new List<MissionManager.MissionData>();
    private int m_iNowStepIndex = 0;

    public static TutorialManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("TutorialManager").AddComponent<TutorialManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ParseTutorialStepData(JsonArrayCollection rows) { m_lStepDataList = SubUtill.ParseTable<TutorialStepData>(rows); }
    public void ParseTutorialMissionData(JsonArrayCollection rows) { m_lMissionDataList = SubUtill.ParseTable<MissionManager.MissionData>(rows); }

    /// <summary>Starts the tutorial at its first step.</summary>
    public void StartTutorial()
    {
        m_iNowStepIndex = 0;
        isEnable = m_lStepDataList.Count > 0;
    }

    public int GetNowStep()
    {
        return m_iNowStepIndex < m_lStepDataList.Count ? m_lStepDataList[m_iNowStepIndex].m_iStep : 0;
    }

    /// <summary>Moves to the next step; past the last the tutorial ends.</summary>
    public void NextStep()
    {
        m_iNowStepIndex++;
        if (m_iNowStepIndex >= m_lStepDataList.Count)
            isEnable = false;
    }

    public MissionManager.MissionData GetMissionData(int id)
    {
        return m_lMissionDataList.Find(r => r.m_iId == id);
    }

    /// <summary>The tutorial mission after the one given, the first after the last.</summary>
    public MissionManager.MissionData PickNextMission(int id)
    {
        int index = m_lMissionDataList.FindIndex(r => r.m_iId == id);
        return m_lMissionDataList[(index + 1) % m_lMissionDataList.Count];
    }
}

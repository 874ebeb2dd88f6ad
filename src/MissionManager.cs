/*
 * Keeps the mission catalog, the open conditions that decide which missions may be offered, and
 * the progress of the missions the player holds in PlayerManager's mission list. Game events call
 * IncreaseActiveMissionData or SetActiveMissionData. These update progress on matching held
 * missions and queue them in the progress and complete lists for display. They also reserve the
 * new values by mission id, and Update sends those in one request once at least a second of frame
 * time has built up. Server replies go through the Parse methods, which rebuild or swap held
 * missions, while PickNextMission draws a replacement from missions whose open conditions hold.
 * Held missions are the catalog objects themselves, so AddMission must fill the catalog before any
 * parse call.
 */
using System.Collections.Generic;
using UnityEngine;
using ChemiJson;

using ToAccess = System.Collections.Generic.Dictionary<string, object>;

// 미션 시스템
public class MissionManager
{
    /// <summary>
    /// Each value selects one branch of CheckOpenTypeCondition, and that branch decides what
    /// m_iOpenRef1 and m_iOpenRef2 of a MissionOpenCondition mean.
    /// </summary>
    public enum MissionOpenType    // 미션 오픈 조건
    {
        AllowEverything,
        OpenedQuestId,
        RemainItemSpace,
        TotalPossibleUpgradeBuild,
        SpecificPossibleUpgradeBuild,
        CitizenCntLess,
        UnlockedWorkshop,
        ProductionAmount,
        OpenMissionQuestId,
    }

    /// <summary>
    /// The MISSION_TYPE_n keys in GetMissionText use each value's position as n (ProductionGold is
    /// 0, AccRescueMutant 29, MakeBot 46), so adding or reordering values leaves those literal keys
    /// pointing at the old positions.
    /// </summary>
    public enum MissionType    // 프로 데이터에서 조건으로 쓰이는 ID
    {
        ProductionGold,
        TotalItem,
        SpecificItem,
        TotalMonster,
        SpecificMonster,
        TotalCitizenLvUp,
        SpecificStructure,
        BestDistance,
        BestTime,
        RescueMutant,
        TotalStructure,
        AccDistance,
        AccExploreTime,
        ExploreGetGold,
        NormalGetItem,
        RareGetItem,
        UniqueGetItem,
        MaskGetItem,
        MaskNormalGetItem,
        MaskRareGetItem,
        MaskUniqueGetItem,
        ClothGetItem,
        ClothNormalGetItem,
        ClothRareGetItem,
        ClothUniqueGetItem,
        BotGetItem,
        BotNormalGetItem,
        BotRareGetItem,
        BotUniqueGetItem,
        AccRescueMutant,
        SellItem,
        SellMask,
        SellCloth,
        SellBot,
        SellMaterial,
        DecomItem,
        DecomMask,
        DecomCloth,
        DecomBot,
        CureMutant,
        EquipMask,
        EquipCloth,
        EquipBot,
        MakeItem,
        MakeMask,
        MakeCloth,
        MakeBot,
    }

    /// <summary>
    /// When CheckOpenTypeCondition passes for m_eOpenType with the two refs, every id in
    /// m_aMissionIds becomes a candidate in PickRandomMission.
    /// </summary>
    public class MissionOpenCondition
    {
        public MissionOpenType m_eOpenType;
        public int m_iOpenRef1;
        public int m_iOpenRef2;
        /// <summary>
        /// Ids are looked up in the catalog with GetMissionData, so they are expected to match
        /// m_iId values added through AddMission.
        /// </summary>
        public int[] m_aMissionIds;
    }

    /// <summary>
    /// One object serves both as the catalog row and as the player's live state, because the held
    /// list stores these same references; progress and flags written here are what the server sync
    /// and UI read.
    /// </summary>
    public class MissionData
    {
        public int					m_iId;
		public MissionType			m_eMissionType;
		public int					m_iQuestId;
		/// <summary>
		/// Must equal the RefId argument of IncreaseActiveMissionData or SetActiveMissionData for
		/// the mission to be updated; the default RefId of 0 only matches missions whose value is
		/// 0.
		/// </summary>
		public int					m_iMissionRefId;
		/// <summary>
		/// Target value: progress at or above it puts the mission in the complete list, and it is
		/// the right side of the "x / y" progress text.
		/// </summary>
		public int					m_iMissionRef;
        public RewardManager.Type   m_eRewardType;
        public int                  m_iRewardRefId;
        public int                  m_iRewardRef;
		public int					m_iShowRank;
        public bool                 m_isLobbyMission;
        /// <summary>
        /// 0 reserves every change for the server; 1 and 2 reserve only once progress reaches
        /// m_iMissionRef. After an exploration, type 1 sends its unfinished progress and type 2
        /// drops progress below the target back to 0.
        /// </summary>
        public int                  m_iServerType;
        public bool                 m_isDefault;
        public int                  m_iProgress;
        /// <summary>
        /// False means the latest progress change has not yet been picked up through
        /// GetCheckedMissionProgress.
        /// </summary>
        public bool                 m_bCheckedProg;
        /// <summary>
        /// While true, the increase and set methods leave m_iProgress unchanged; it is cleared by
        /// ClearCheckedMissions and when the mission is closed or replaced.
        /// </summary>
        public bool                 m_bCheckedComp;
    }

    private static MissionManager m_pInst = null;

    public List<MissionOpenCondition> m_pOpenCondiList;
    /// <summary>
    /// The catalog that GetMissionData searches linearly by id; filled by AddMission and emptied by
    /// ClearMission.
    /// </summary>
    public List<MissionData> m_lMissionDataList;
    /// <summary>
    /// Missions whose progress changed; entries are added once (Contains check) and leave only when
    /// the mission is closed or replaced.
    /// </summary>
    public List<MissionData> m_pMissionProgressList;
    /// <summary>
    /// Missions that reached their target; entries are added once and leave only when the mission
    /// is closed or replaced.
    /// </summary>
    public List<MissionData> m_pMissionCompleteList;
    /// <summary>
    /// Mission id to the latest progress waiting to be sent; repeated changes within one batch
    /// overwrite the same key, so only the last value is sent.
    /// </summary>
    private Dictionary<int, int>  m_pReservMissionList;
    /// <summary>
    /// Seconds of frame time gathered while reservations are waiting; Update resets it to 0
    /// whenever it sends.
    /// </summary>
    private float m_fRequestTime = 0f;

	public int	m_iLastFreeMissionChangeTs = 0;
    public MissionData m_pSelectMissionData = null;

    /// <summary>
    /// Creates the instance on first use, so state survives until Destroy drops it and the next
    /// call builds one with empty lists.
    /// </summary>
    public static MissionManager GetInst() 
    {
        if (m_pInst == null)
            m_pInst = new MissionManager();

        return m_pInst;
    }

    /// <summary>
    /// Only the static reference is cleared; code still holding the old instance keeps using its
    /// lists.
    /// </summary>
    public void Destroy() 
    {
        m_pInst = null;
    }

    public MissionManager()
    {
        m_lMissionDataList = new List<MissionData>();
        m_pMissionProgressList = new List<MissionData>();
        m_pMissionCompleteList = new List<MissionData>();
        m_pOpenCondiList = new List<MissionOpenCondition>();
        m_pReservMissionList = new Dictionary<int, int>();
    }

    /// <summary>
    /// Free change is allowed when more than 60*60*24 = 86,400 units have passed since
    /// m_iLastFreeMissionChangeTs, which is a day when both values are seconds. With last = 1,000,
    /// time 87,401 gives a difference of 86,401 and returns true, while 87,400 gives exactly 86,400
    /// and returns false. With the field still at 0, any server time above 86,400 passes.
    /// </summary>
    public bool IsFreeChangeMission()
    {
        long iCurServerTime = SubUtill.GetServerTime();
		if (iCurServerTime - m_iLastFreeMissionChangeTs > 60 * 60 * 24)
            return true;

        return false;
    }

    /// <summary>
    /// Linear search over the catalog; returns null for an unknown id, and callers in this class
    /// pass that null on.
    /// </summary>
    public MissionData GetMissionData(int id)
    {
        for (int i = 0; i < m_lMissionDataList.Count; ++i)
        {
            if(m_lMissionDataList[i].m_iId == id)
                return m_lMissionDataList[i];
        }

        return null;
    }

	/// <summary>
	/// Wraps the id-to-progress map under "cntPerId" and starts the "mission/progress" request
	/// through WebServer; the other two arguments are passed as they stand.
	/// </summary>
	void WebRequestMissionProgress(Dictionary<string, object> pProgData)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add ("cntPerId", pProgData);
		WebServer.Instance.StartWebRequest("mission/progress", args, false, WebServer.RequestData.Type.Play);
	}

    /// <summary>
    /// Sends progress directly rather than through the reservation batch. Only server type 1
    /// missions not flagged complete are sent. Type 2 missions below their target lose their
    /// progress locally and are not sent, so their count has to be reached within one exploration.
    /// Dictionary.Add throws if the held list contains the same mission id twice.
    /// </summary>
    public void SaveMissionProgressAfterExplore()
    {
		Dictionary<string, object> pProgData = new Dictionary<string, object>();

        for (int i = 0; i < PlayerManager.GetInst().m_pMissionList.Count; i++)
        {
            MissionData pMission = PlayerManager.GetInst().m_pMissionList[i];

            if (pMission.m_iServerType == 1)
            {
                if (pMission.m_bCheckedComp == false)
				    pProgData.Add (pMission.m_iId.ToString(), pMission.m_iProgress);
            }
            else if (pMission.m_iServerType == 2)
            {
                // Example: a type 2 mission with target 5 and progress 3 goes back to 0, while one
                // at 5 or above keeps its value.
                if (pMission.m_iProgress < pMission.m_iMissionRef)
                    pMission.m_iProgress = 0;
            }
        }

        // During the tutorial the progress map is still built, including the type 2 resets, but no
        // request is made.
        if (TutorialManager.Instance.isEnable == false)
        {
		    WebRequestMissionProgress(pProgData);		
        }
    }

	/// <summary>
	/// Copies the reservations into a map with string keys, as SaveMissionProgressAfterExplore uses
	/// for the same "cntPerId" payload, then clears them so later changes form a new batch.
	/// </summary>
	void WebRequest()
	{
		Dictionary<string, object> pProgData = new Dictionary<string, object>();
		foreach (KeyValuePair<int, int> datas in m_pReservMissionList)
		{
			pProgData.Add(datas.Key.ToString(), datas.Value);
		}

		WebRequestMissionProgress(pProgData);
		m_pReservMissionList.Clear();
	}

    /// <summary>
    /// Meant to be called once per frame. The timer only runs while something is reserved. Example
    /// with frames of 0.4 s: 0.4, 0.8, then 1.2 reaches 1 and sends; the extra 0.2 is dropped when
    /// the timer resets to 0.
    /// </summary>
    public void Update(float fDeltaTime)
    {
        if (m_pReservMissionList.Count > 0)
        {
            m_fRequestTime += fDeltaTime;
            if(m_fRequestTime >= 1f)
            {
                m_fRequestTime = 0f;  
                WebRequest();
            }
        }
    }

    /// <summary>
    /// Adds iValue to every held mission with this type and RefId whose quest filter passes, so
    /// several missions can advance from one event. A mission with m_iQuestId 0 matches any
    /// iQuestId; otherwise the ids must be equal. For example, quest 0 accepts iQuestId 5, and
    /// quest 3 rejects it.
    /// </summary>
    public void IncreaseActiveMissionData(MissionType type, int RefId = 0, int iValue = 1, int iQuestId = 0)
    {
		for (int i = 0; i < PlayerManager.GetInst().m_pMissionList.Count; ++i)
		{
			MissionData missionActiveData = PlayerManager.GetInst().m_pMissionList[i];

			if (missionActiveData.m_eMissionType == type && missionActiveData.m_iMissionRefId == RefId)
			{
                if (missionActiveData.m_iQuestId == 0 || (missionActiveData.m_iQuestId != 0 && missionActiveData.m_iQuestId == iQuestId))
                {
                    // Once a mission is flagged as checked complete, its progress is frozen, but
                    // the completion test below still runs.
                    if (!missionActiveData.m_bCheckedComp)
                    {
                        missionActiveData.m_iProgress += iValue;
                        // Clearing the flag makes GetCheckedMissionProgress return this mission
                        // again even if it was already shown.
                        missionActiveData.m_bCheckedProg = false;

                        if (!m_pMissionProgressList.Contains(missionActiveData))
                        {
                            m_pMissionProgressList.Add(missionActiveData);
                        }

                        // Example: target 10, progress 9, iValue 1 makes progress 10. A type 0
                        // mission is reserved at any value; types 1 and 2 are reserved here
                        // because 10 >= 10, and at 9 they would only change locally.
                        if (missionActiveData.m_iServerType == 0
                            || ((missionActiveData.m_iServerType == 1 || missionActiveData.m_iServerType == 2) && (missionActiveData.m_iProgress >= missionActiveData.m_iMissionRef)))
                        {
                            if (TutorialManager.Instance.isEnable == false)
                            {
                                if (m_pReservMissionList.ContainsKey(missionActiveData.m_iId))
                                {
                                    m_pReservMissionList[missionActiveData.m_iId] = missionActiveData.m_iProgress;
                                }
                                else
                                {
                                    m_pReservMissionList.Add(missionActiveData.m_iId, missionActiveData.m_iProgress);
                                } 
                            }
                        } 
                    }
                    
                    // This test runs even while progress is frozen, so a mission already at its
                    // target is added back to the complete list if it has been removed.
                    if (missionActiveData.m_iProgress >= missionActiveData.m_iMissionRef) 
                    {
                        if (!m_pMissionCompleteList.Contains(missionActiveData))
                        {
                            m_pMissionCompleteList.Add(missionActiveData);
                        }
                    }
                }
			}
		}
    }

    /// <summary>
    /// Same matching and quest filter as IncreaseActiveMissionData, but overwrites progress with
    /// value, for stats tracked as a current or best amount instead of a count of events.
    /// </summary>
    public void SetActiveMissionData(MissionType type, int value, int RefId = 0, int iQuestId = 0, bool isOnceMission = false)
    {
		for (int i = 0; i < PlayerManager.GetInst().m_pMissionList.Count; ++i)
		{
			MissionData missionActiveData = PlayerManager.GetInst().m_pMissionList[i];

			if (missionActiveData.m_eMissionType == type && missionActiveData.m_iMissionRefId == RefId)
			{
                if (missionActiveData.m_iQuestId == 0 || (missionActiveData.m_iQuestId != 0 && missionActiveData.m_iQuestId == iQuestId))
                {
                    if (!missionActiveData.m_bCheckedComp)
                    {
                        // Setting the same value again keeps the mission out of
                        // GetCheckedMissionProgress, unlike an increase, which always clears the
                        // flag.
                        if (missionActiveData.m_iProgress != value)
                        {
                            missionActiveData.m_bCheckedProg = false;
                        }

                        missionActiveData.m_iProgress = value;

                        if (!m_pMissionProgressList.Contains(missionActiveData))
                        {
                            m_pMissionProgressList.Add(missionActiveData);
                        }

                        // The mission is already in the progress list before this reset. With
                        // isOnceMission, target 300 and value 250, progress becomes 0; with value
                        // 320, it stays 320 and completes below. A type 0 mission then reserves
                        // the 0.
                        if (isOnceMission && missionActiveData.m_iProgress < missionActiveData.m_iMissionRef)
                        {
                            missionActiveData.m_iProgress = 0;
                        }

                        if (missionActiveData.m_iServerType == 0
                            || ((missionActiveData.m_iServerType == 1 || missionActiveData.m_iServerType == 2) && (missionActiveData.m_iProgress >= missionActiveData.m_iMissionRef)))
                        {
                            if (TutorialManager.Instance.isEnable == false)
                            {
                                if (m_pReservMissionList.ContainsKey(missionActiveData.m_iId))
                                {
                                    m_pReservMissionList[missionActiveData.m_iId] = missionActiveData.m_iProgress;
                                }
                                else
                                {
                                    m_pReservMissionList.Add(missionActiveData.m_iId, missionActiveData.m_iProgress);
                                } 
                            }
                        } 
                    }

                    if (missionActiveData.m_iProgress >= missionActiveData.m_iMissionRef) 
                    {
                        if (!m_pMissionCompleteList.Contains(missionActiveData))
                        {
                            m_pMissionCompleteList.Add(missionActiveData);
                        }
                    }
                }
			}
		}
    }

    /// <summary>
    /// Returns the first progress entry not yet picked up; setting m_bCheckedProg to true on the
    /// returned entry lets the next call reach the following one. It returns null when every entry
    /// is flagged or the list is empty.
    /// </summary>
    public MissionData GetCheckedMissionProgress()
    {
        foreach (MissionData pData in m_pMissionProgressList) 
        {
            if (!pData.m_bCheckedProg)
                return pData;    
        }

        return null;
    }

    /// <summary>
    /// Same as GetCheckedMissionProgress but over the complete list and the m_bCheckedComp flag.
    /// </summary>
    public MissionData GetCheckedMissionComplete()
    {
        foreach (MissionData pData in m_pMissionCompleteList)
        {
            if (!pData.m_bCheckedComp)
                return pData;
        }

        return null;
    }

    /// <summary>
    /// Marks every entry in both lists as not yet picked up, so they come back through the two
    /// getters. Clearing m_bCheckedComp also lets progress counting change these missions again.
    /// </summary>
    public void ClearCheckedMissions()
    {
        foreach (MissionData pData in m_pMissionCompleteList)
        {
            pData.m_bCheckedComp = false;
            pData.m_bCheckedProg = false;
        }
        foreach (MissionData pData in m_pMissionProgressList)
        {
            pData.m_bCheckedComp = false;
            pData.m_bCheckedProg = false;
        } 
    }

	/// <summary>
	/// 초기 미션 데이터 파싱
	/// </summary>
	public void ParseMissionData(JsonArrayCollection datas)
	{
		// The held list is rebuilt from the server array, in its order, replacing whatever the
		// player held before.
		PlayerManager.GetInst().m_pMissionList.Clear();
		
		for(int i=0; i<datas.Count; ++i)
		{
			JsonObjectCollection data = (JsonObjectCollection)datas[i];
			// Values go through ToString and int.Parse, so anything that is not an integer string
			// throws FormatException.
			int iMissionID = int.Parse(data["missionId"].GetValue().ToString());
            int iCurProgress = int.Parse (data ["cnt"].GetValue ().ToString ());


			// Returns the catalog object itself, so the catalog must already hold this id; for an
			// unknown id the next line throws NullReferenceException.
			MissionData pData = GetMissionData(iMissionID);

			
			pData.m_iProgress = iCurProgress;

			PlayerManager.GetInst().m_pMissionList.Add(pData);
		}
	}

    /// <summary>
    /// Replaces the held mission with id closeId by the catalog mission openId in the same slot, so
    /// the display order is kept. The closed mission leaves both display lists and has its flags
    /// and progress reset, which leaves its catalog object clean if it is offered again. The new
    /// mission keeps whatever progress its catalog object already carries.
    /// </summary>
    public void ParseMissionChangeData (ToAccess request)
    {
		int changeIndex = 0;
		for (int i = 0; i < PlayerManager.GetInst ().m_pMissionList.Count; i++) {
			if (PlayerManager.GetInst ().m_pMissionList [i].m_iId == int.Parse (request ["closeId"].ToString ()))
            {
				m_pMissionCompleteList.Remove (PlayerManager.GetInst ().m_pMissionList [i]);
				m_pMissionProgressList.Remove (PlayerManager.GetInst ().m_pMissionList [i]);
				
                PlayerManager.GetInst().m_pMissionList[i].m_bCheckedComp = false;
                PlayerManager.GetInst().m_pMissionList[i].m_bCheckedProg = false;
                PlayerManager.GetInst().m_pMissionList[i].m_iProgress = 0;

				changeIndex = i;

				break;
			}
		}

		// If no held mission matched closeId, changeIndex is still 0, so slot 0 is replaced
		// without any reset; with an empty held list RemoveAt throws ArgumentOutOfRangeException.
		PlayerManager.GetInst ().m_pMissionList.RemoveAt (changeIndex);
		PlayerManager.GetInst ().m_pMissionList.Insert (changeIndex, GetMissionData (int.Parse (request ["openId"].ToString ())));
    }

    /// <summary>
    /// Works like ParseMissionChangeData but takes its ids from lists, using only the first
    /// completed id and the first opened id. The request values must be List&lt;int&gt; or the
    /// casts throw InvalidCastException. An empty completeIds throws when indexed, and an empty
    /// openIds throws at the insert.
    /// </summary>
    public void ParseMissionUpdateData (ToAccess request)
    {
		int changeIndex = 0;
		List<int> completeIds = (List<int>)request ["completeIds"];
		List<int> openIds = (List<int>)request ["openIds"];

		for (int i = 0; i < PlayerManager.GetInst ().m_pMissionList.Count; i++) {
			if (PlayerManager.GetInst ().m_pMissionList [i].m_iId == completeIds[0])
            {
				m_pMissionCompleteList.Remove (PlayerManager.GetInst ().m_pMissionList [i]);
				m_pMissionProgressList.Remove (PlayerManager.GetInst ().m_pMissionList [i]);
				
				PlayerManager.GetInst().m_pMissionList[i].m_bCheckedComp = false;
				PlayerManager.GetInst().m_pMissionList[i].m_bCheckedProg = false;
				PlayerManager.GetInst().m_pMissionList[i].m_iProgress = 0;

				changeIndex = i;

				break;
			}
		}

		PlayerManager.GetInst ().m_pMissionList.RemoveAt (changeIndex);
		PlayerManager.GetInst ().m_pMissionList.Insert (changeIndex, GetMissionData (openIds[0]));
    }


    // 오픈 조건 리스트에 설정된 조건들에 따라 랜덤으로 미션을 준다.
    // With no mission to give, the closed mission is given again.
    public MissionData PickNextMission(int iCloseId)
    {
        // GetMissionData(iCloseId) is itself null when the closed id is not in the catalog.
        return PickRandomMission() ?? GetMissionData(iCloseId);
    }

	/// <summary>
	/// Collects every mission whose open condition currently holds and that the player does not
	/// already hold, then picks one uniformly, or null when there is none. If the same id appears
	/// under two passing conditions, it is added twice and so weighs double.
	/// </summary>
	private MissionData PickRandomMission()
    {

        List<MissionData> validMissionList = new List<MissionData>();
        // 리스트 돌면서 조건 체크하고 충족되는거만 추리기.
        foreach (MissionOpenCondition pCondi in m_pOpenCondiList)
        { 
            if (CheckOpenTypeCondition(pCondi.m_eOpenType, pCondi.m_iOpenRef1, pCondi.m_iOpenRef2) == true)
            {
                foreach (int iMissionId in pCondi.m_aMissionIds)
                {
                    // Contains compares references, which works because held missions are the
                    // catalog objects returned by GetMissionData.
                    if (!PlayerManager.GetInst().m_pMissionList.Contains(GetMissionData(iMissionId)))
                    {
                        validMissionList.Add(GetMissionData(iMissionId));
                    }
                }
            }
        }

        // 유효한 미션 리스트에서 랜덤으로 하나 고르기.
		if (validMissionList.Count == 0)
			return null;
		// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
		// to Count - 1.
		return validMissionList [Random.Range (0, validMissionList.Count)];
    }

    /// <summary>
    /// Returns true only when the branch for eType finds its condition met; any other case,
    /// including a type with no branch, falls through to false.
    /// </summary>
    public bool CheckOpenTypeCondition(MissionOpenType eType, int iRef1, int iRef2)
    {
        if(eType == MissionOpenType.AllowEverything)
        {
            return true;
        }
        else if(eType == MissionOpenType.OpenedQuestId)
        {
            // OpenedQuestId: both maps must exist; true when iRef1 is unlocked and iRef2 is still
            // locked, meaning progress stands between those two maps.
            if(MapManager.GetInst().GetMapData(iRef1) == null || MapManager.GetInst().GetMapData(iRef2) == null)
            {
                return false;
            }

            if ( (MapManager.GetInst().GetMapData(iRef1).m_isLock == false) && (MapManager.GetInst().GetMapData(iRef2).m_isLock == true) )
            {
                return true;
            }
        }
        else if(eType == MissionOpenType.RemainItemSpace)
        {
			// Free slots are the capacity at the current inventory level minus items held.
			// Example: capacity 50 and 45 items give 5, so with iRef1 = 10 the condition is true
			// because 5 < 10.
			int iRemainItemSpace =  InventoryManager.GetInst().GetInventoryData(InventoryManager.GetInst().m_iNowInventoryLevel).m_iCount - InventoryManager.GetInst().GetNowItemCount();
            if (iRemainItemSpace < iRef1) 
            {
                return true;    
            }
        }
        else if(eType == MissionOpenType.TotalPossibleUpgradeBuild)
        {
            // Sums the remaining levels over unlocked floors. Example: floors at level 2 and 4
            // with max level 5 give 3 + 1 = 4, which passes for iRef1 up to 4.
            int iAllPossibleUpgradeStructCount = 0;
            for(int i =0; i<RoomManager.GetInst().m_lRoomFloorData.Count; ++i)
            {
                RoomManager.RoomFloorData pRFData = RoomManager.GetInst().m_lRoomFloorData[i];
                if(pRFData.m_isLock == false)
                {
                    iAllPossibleUpgradeStructCount += RoomManager.GetInst().GetRoomMaxLevel(pRFData.m_iShelterRoomId) - pRFData.m_iLevel;
                }
            }

            if(iAllPossibleUpgradeStructCount >= iRef1)
            {
                return true;
            }
        }
        else if (eType == MissionOpenType.SpecificPossibleUpgradeBuild)
        {
            // Same sum but only for floors whose room id equals iRef1, compared with iRef2.
            int iUpgradeStructCount = 0;
            for (int i = 0; i < RoomManager.GetInst().m_lRoomFloorData.Count; ++i)
            {
                RoomManager.RoomFloorData pRFData = RoomManager.GetInst().m_lRoomFloorData[i];
                if (pRFData.m_isLock == false)
                {
                    if(pRFData.m_iShelterRoomId == iRef1)
                    {
                        iUpgradeStructCount += RoomManager.GetInst().GetRoomMaxLevel(pRFData.m_iShelterRoomId) - pRFData.m_iLevel;
                    }
                }
            }

            if (iUpgradeStructCount >= iRef2)
            {
                return true;
            }
        }
        else if (eType == MissionOpenType.CitizenCntLess)
        {
            // Strictly fewer citizens than iRef1; equal counts fail.
            if(PlayerManager.GetInst().GetCitizenCount() < iRef1)
            {
                return true;
            }
        }
        else if (eType == MissionOpenType.UnlockedWorkshop)
        {
            // True as soon as one unlocked floor's room data has m_iType 5; locked floors are
            // skipped.
            for (int i = 0; i < RoomManager.GetInst().m_lRoomFloorData.Count; ++i)
            {
                RoomManager.RoomFloorData pRFData = RoomManager.GetInst().m_lRoomFloorData[i];
                if (pRFData.m_isLock == false)
                {
                    if((RoomManager.GetInst().GetRoomData(pRFData.m_iShelterRoomId).m_iType) == 5)
                    {
                        return true;
                    }
                }
            }   
        }
		else if(eType == MissionOpenType.ProductionAmount)
		{
			// Inclusive range: with iRef1 = 100 and iRef2 = 200, totals of 100 and 200 pass, and
			// 201 fails.
			int iTotalProductionValue = RoomManager.GetInst().GetTotalProductionAmount();
			if(iTotalProductionValue >= iRef1 && iTotalProductionValue <= iRef2)
			{
				return true;
			}
		}
        else if(eType == MissionOpenType.OpenMissionQuestId)
        {
            // OpenMissionQuestId: iRef1 is the current map and the map before it is clamped to id
            // 1. With iRef1 = 1 both ids are 1, so map 1 can't be unlocked and locked at once, and
            // only the first case below can hold.
            if(MapManager.GetInst().GetMapData(iRef1) == null || MapManager.GetInst().GetMapData(iRef2) == null)	
            {
                return false;
            }

			// First case: the previous map and iRef1 are unlocked and iRef1 is active, so the
			// branch looks ahead to iRef2.
			if ( (MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1 -1)).m_isLock == false) && (MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1)).m_isLock == false) && (MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1)).m_isActive == true))  
			{
				MapManager.MapData pMapData = MapManager.GetInst().GetMapData(iRef2);
				// An already unlocked iRef2 leaves nothing to open.
				if (pMapData.m_isLock == false) 
				{
					return false;
				}

				//해금 조건 확인
				for (int i = 0; i < pMapData.m_aUnlockCondition.Length; i++)
				{
					// If any quest-clear condition of iRef2 is already met, no mission is offered
					// for it.
					if (MapManager.GetInst().GetUnlockConditionData(pMapData.m_aUnlockCondition[i]).m_iType == (int)MapManager.UnlockType.QUEST_CLEAR && MapManager.GetInst().ConditionCheck(pMapData.m_aUnlockCondition[i]))	
					{
						return false;
					}
				}

				return true;
			}
			else if ((MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1 -1)).m_isLock == false) && (MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1)).m_isLock == true) && (MapManager.GetInst().GetMapData(System.Math.Max(1, iRef1)).m_isActive == true))
			{
				MapManager.MapData pMapData = MapManager.GetInst().GetMapData(iRef1);
				//해금 조건 확인
				for (int i = 0; i < pMapData.m_aUnlockCondition.Length; i++)
				{
					// Every quest-clear condition of iRef1 must already be met; one unmet
					// condition returns false, and conditions of other types are not checked.
					if (MapManager.GetInst().GetUnlockConditionData(pMapData.m_aUnlockCondition[i]).m_iType == (int)MapManager.UnlockType.QUEST_CLEAR && !MapManager.GetInst().ConditionCheck(pMapData.m_aUnlockCondition[i]))	
					{
						return false;
					}
				}

				return true;
			}
        }

        return false;
    }

    public void AddMissionOpenCondition(MissionOpenCondition pCondi)
    {
        m_pOpenCondiList.Add(pCondi);
    }

    public void ClearMissionOpenCondi()
    {
        m_pOpenCondiList.Clear();
    }
    
    public void AddMission(MissionData pMission)
    {
        m_lMissionDataList.Add(pMission);
    }

    public void ClearMission()
    {
        m_lMissionDataList.Clear();
    }

    /// <summary>
    /// Distance and gold show progress and target with a unit, for example progress 120 and target
    /// 500 give "120m / 500m". The two time types show only the progress formatted as time with no
    /// target. Every other type gives "3 / 10" for progress 3 and target 10.
    /// </summary>
    public string GetMissionProgressText(MissionData pData)
    {
        string strProgress = string.Empty;

        switch (pData.m_eMissionType)
        {
            case MissionType.BestDistance:
                strProgress = pData.m_iProgress + "m / " + pData.m_iMissionRef + "m";
                break;
            case MissionType.ProductionGold:
                strProgress = pData.m_iProgress + "N / " + pData.m_iMissionRef + "N";
                break;
            case MissionType.BestTime:
                strProgress = SubUtill.GetStringTimeBySecond(pData.m_iProgress);
                break;
            case MissionType.AccExploreTime:
                strProgress = SubUtill.GetStringTimeBySecond(pData.m_iProgress);
                break;
            default:
                strProgress = pData.m_iProgress + " / " + pData.m_iMissionRef;
                break;
        }

        return strProgress;
    }

    /// <summary>
    /// Every MissionType value has a case, and four of them (SpecificItem, SpecificMonster,
    /// SpecificStructure, TotalStructure) return an empty string. Most cases pass the target as the
    /// first GetText argument with the other two empty. The two time types pass the target
    /// formatted as time.
    /// </summary>
    public string GetMissionText(MissionData pData)
    {
        string strText = string.Empty;

        //미션
        switch (pData.m_eMissionType)
        {
            case MissionType.ProductionGold:                            //총 생산량 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_0", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.TotalItem:                                 //총 아이템 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_1", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.SpecificItem:                              //특정 아이템 (없음)
                break;
            case MissionType.TotalMonster:                              //총 몬스터 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_3", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.SpecificMonster:                           //특정 몬스터 (없음)
                break;
            case MissionType.TotalCitizenLvUp:                          //총 시민 레벨 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_5", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.SpecificStructure:                         //특정 건물 (없음)
                break;
            case MissionType.TotalStructure:                            //총 건물 (없음)
                break;
            case MissionType.BestDistance:                              //최고 탐험 거리 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_7", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;

            case MissionType.BestTime:                                  //최고 탐험 시간 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_8", SubUtill.GetStringTimeBySecond(pData.m_iMissionRef), string.Empty, string.Empty);
                break;
            case MissionType.AccRescueMutant:
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_29", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.RescueMutant:                              //돌연변이 구출 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_9", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.AccDistance:
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_11", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.AccExploreTime:
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_12", SubUtill.GetStringTimeBySecond(pData.m_iMissionRef), string.Empty, string.Empty);
                break;
            case MissionType.ExploreGetGold:                            //탐험 주화 획득 n
                // Composite texts join several localized words with spaces; += on the empty start
                // string gives the same result as =.
                strText += LanguageManager.GetInst().GetText("NORMAL_GOODS", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("NORMAL_GOODS_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.NormalGetItem:                             //노멀 아이템 획득 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_14", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.RareGetItem:                               //레어 아이템 획득 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_15", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.UniqueGetItem:                             //유니크 아이템 획득 n
                strText = LanguageManager.GetInst().GetText("MISSION_TYPE_16", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.MaskGetItem:                               //마스크 아이템 획득 n
                // Item-gain texts follow the pattern of optional grade word, item kind, "ITEM",
                // then the count text that carries the target.
                strText += LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.MaskNormalGetItem:                         //마스크 노멀 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("NORMAL", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.MaskRareGetItem:                           //마스크 레어 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("RARE", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.MaskUniqueGetItem:                         //마스크 유니크 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("UNIQ", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.ClothGetItem:                              //의상 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.ClothNormalGetItem:                        //의상 노멀 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("NORMAL", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.ClothRareGetItem:                          //의상 레어 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("RARE", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.ClothUniqueGetItem:                        //의상 유니크 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("UNIQ", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.BotGetItem:                                //봇 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.BotNormalGetItem:                          //봇 노멀 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("NORMAL", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.BotRareGetItem:                            //봇 레어 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("RARE", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
            case MissionType.BotUniqueGetItem:                          //봇 유니크 아이템 획득 n
                strText += LanguageManager.GetInst().GetText("UNIQ", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("COLLECT_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
                break;
			case MissionType.SellItem:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_30", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.SellMask:
				// Sell and decompose texts for one item kind use the same pattern as the gain
				// texts, with SELL_NUM or DECOMPOSE_NUM carrying the target instead of
				// COLLECT_NUM.
				strText += LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SELL_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.SellCloth:
				strText += LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SELL_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.SellBot:
				strText += LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("SELL_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.SellMaterial:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_34", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.DecomItem:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_35", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.DecomMask:
				strText += LanguageManager.GetInst().GetText("MASK", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("DECOMPOSE_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.DecomCloth:
				strText += LanguageManager.GetInst().GetText("SUIT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("DECOMPOSE_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.DecomBot:
				strText += LanguageManager.GetInst().GetText("BOT", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("ITEM", string.Empty, string.Empty, string.Empty) + " " + LanguageManager.GetInst().GetText("DECOMPOSE_NUM", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.CureMutant:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_39", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.EquipMask:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_40", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.EquipCloth:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_41", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.EquipBot:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_42", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.MakeItem:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_43", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.MakeMask:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_44", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.MakeCloth:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_45", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			case MissionType.MakeBot:
				strText = LanguageManager.GetInst().GetText("MISSION_TYPE_46", pData.m_iMissionRef.ToString(), string.Empty, string.Empty);
				break;
			// Reached only by an integer cast to MissionType that matches no declared value; it
			// returns the empty string.
			default:
				break;
        }

        return strText;
    }
}

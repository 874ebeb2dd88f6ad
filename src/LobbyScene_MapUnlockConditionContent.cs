/*
 * Fills one line of a map's unlock conditions. It reads the condition by id and writes a localized
 * sentence followed by the current progress as "(have/need)". It shows the Check child only when
 * that progress reaches m_iRef.
 */
using UnityEngine;

public class LobbyScene_MapUnlockConditionContent : MonoBehaviour
{
	public void Init(int conditionId)
	{
		MapManager.UnlockConditionData pConditionData = MapManager.GetInst().GetUnlockConditionData(conditionId);

		bool isClear = false;
		string strText = string.Empty;
		// The four unlock types compare floor unlock count, shelter upgrades, cleared missions and
		// job count with m_iRef; any other type leaves the label empty and the check hidden.
		if (pConditionData.m_iType == (int)MapManager.UnlockType.FLOOR_UNLOCK)
		{
			string strFloor = string.Empty;
			// A RefId of 0 means the count over all floors, named by the TOTAL text.
			if (pConditionData.m_iRefId == 0)
			{
				strFloor = LanguageManager.GetInst().GetText("TOTAL");
			}
			else
			{
				strFloor = LanguageManager.GetInst().GetText("SHELTER_ROOM_NAME_" + pConditionData.m_iRefId);
			}

			strText = LanguageManager.GetInst().GetText("MAP_UNLOCK_CONDITION_1", strFloor, pConditionData.m_iRef.ToString());
			// The progress is added after the localized text, so 3 of 5 floors unlocked gives "
			// (3/5)".
			strText += " (" + RoomManager.GetInst().GetFloorUnlockCount(pConditionData.m_iRefId) + "/" + pConditionData.m_iRef + ")";

			// The condition is met once the count reaches the target, so 5 unlocked against an
			// m_iRef of 5 passes.
			if (RoomManager.GetInst().GetFloorUnlockCount(pConditionData.m_iRefId) >= pConditionData.m_iRef)
			{
				isClear = true;
			}
		}
		else if (pConditionData.m_iType == (int)MapManager.UnlockType.SHELTER_UPGRADE)
		{
			string strFloor = string.Empty;
			if (pConditionData.m_iRefId == 0)
			{
				strFloor = LanguageManager.GetInst().GetText("TOTAL");
			}
			else
			{
				strFloor = LanguageManager.GetInst().GetText("SHELTER_ROOM_NAME_" + pConditionData.m_iRefId);
			}

			strText = LanguageManager.GetInst().GetText("MAP_UNLOCK_CONDITION_2", strFloor, pConditionData.m_iRef.ToString());
			// Unlike FLOOR_UNLOCK, the count ignores RefId; RefId only changes the shown name.
			strText += " (" + PlayerManager.GetInst().m_iShelterUpgradeCnt + "/" + pConditionData.m_iRef + ")";

			if (PlayerManager.GetInst().m_iShelterUpgradeCnt >= pConditionData.m_iRef)
			{
				isClear = true;
			}
		}
		else if (pConditionData.m_iType == (int)MapManager.UnlockType.QUEST_CLEAR)
		{
			strText = LanguageManager.GetInst().GetText("MAP_UNLOCK_CONDITION_3", pConditionData.m_iRef.ToString());
			strText += " (" + PlayerManager.GetInst().m_iMissionClearCnt + "/" + pConditionData.m_iRef + ")";

			if (PlayerManager.GetInst().m_iMissionClearCnt >= pConditionData.m_iRef)
			{
				isClear = true;
			}
		}
		else if (pConditionData.m_iType == (int)MapManager.UnlockType.JOB_COUNT)
		{
			// RefId here is the job; it is used both as the index into list_CureList and in the
			// JOB_ name key.
			int iJobCount = PlayerManager.GetInst().list_CureList[pConditionData.m_iRefId].count;

			string strClassName = LanguageManager.GetInst().GetText("JOB_" + pConditionData.m_iRefId.ToString());
			strText = LanguageManager.GetInst().GetText("MAP_UNLOCK_CONDITION_4", strClassName, pConditionData.m_iRef.ToString());
			strText += " (" + iJobCount + "/" + pConditionData.m_iRef + ")";

			if (iJobCount >= pConditionData.m_iRef)
			{
				isClear = true;
			}
		}

		GetComponent<UILabel>().text = strText;

		// The check is set in both branches, so its state always follows this call's result rather
		// than the prefab's default.
		if (isClear == true)
		{
			transform.Find("Check").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("Check").gameObject.SetActive(false);
		}
	}
}

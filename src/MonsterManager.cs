/*
 * Holds monster, monster set and drop tables in lists on one lazily created shared instance, and
 * finds monster and set entries by id with a linear scan. GetInst builds the instance on its first
 * call. Destroy clears that reference, so the next GetInst returns a new instance with empty
 * lists. No method here adds entries.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 몬스터 매니저
 */
public class MonsterManager
{
	/**
	 * 몬스터 데이터
	 */
	public class MonsterData
	{
		public int m_iId;
		public string m_strResName;
		public string m_strThumbnailName;
		public int m_iGrade;
		public int m_iHp;
		public int m_iSpeed;
		public int m_iCollisionDamage;
		public int m_iExp;
		public string m_strShowName;
		public int m_iLongAttackMissileId;
		public int m_iLongAttackDamage;
		public float m_fLongAttackDelay;
		public int m_iPollutionDamage;
		public bool m_isKill;
		public int[] m_aDropId;
		public List<MonsterDropData> li_MonsterDrop;
	}

	/**
	 * 몬스터 드롭 데이터
	 **/ 
	public class MonsterDropData
	{
		public int m_iId;
		public int[,] m_aMonsterItemCntRate;
		public int[,] m_aMonsterItemSetRate;
	}

	/**
	 * 몬스터 셋 데이터
	 */
	public class MonsterSetData
	{
		public int m_iId;
		public int[,] m_aSet;
	}

	//==============================================================================
	public List<MonsterData> m_lMonsterDataList;
	public List<MonsterSetData> m_lMonsterSetDataList;
	/// <summary>
	/// Initialized at declaration rather than in the constructor, and neither lookup method
	/// searches it.
	/// </summary>
	public List<MonsterDropData> m_lMonsterDropDataList = new List<MonsterDropData>();

	//=============================================================================
	/** 인스턴스 */
	private static MonsterManager m_pInst;

	/**
	 * 생성자
	 */	
	public MonsterManager()
	{
		//초기화
		m_lMonsterDataList = new List<MonsterData>();
		m_lMonsterSetDataList = new List<MonsterSetData>();
	}

	/**
	 * 자신을 반환
	 */
	public static MonsterManager GetInst()
	{
		if( m_pInst == null )
		{
			m_pInst = new MonsterManager();
		}
		return m_pInst;
	}
	
	/**
	 * 삭제
	 */
	public void Destroy()
	{			
		// Only drops the static reference; any caller still holding the old instance keeps using
		// its lists.
		m_pInst = null;
	}

	/**
	 * 몬스터 데이터를 얻는다.
	 */
	public MonsterData GetMonsterData( int id )
	{
		// Returns the first match, so with duplicate ids later entries are never returned.
		for( int i=0; i<m_lMonsterDataList.Count; i++ )
		{
			if( m_lMonsterDataList[i].m_iId == id )
			{
				return m_lMonsterDataList[i];
			}
		}
		// Null when no id matches, including on an empty list.
		return null;
	}

	/**
	 * 몬스터 셋 데이터를 얻는다.
	 */
	public MonsterSetData GetMonsterSetData( int id )
	{
		for( int i=0; i<m_lMonsterSetDataList.Count; i++ )
		{
			if( m_lMonsterSetDataList[i].m_iId == id )
			{
				return m_lMonsterSetDataList[i];
			}
		}
		// Null on no match, so callers must check before use.
		return null;
	}
}

/*
 * Checks MonsterManager's id lookups on a rebuilt singleton: with duplicate ids the first entry
 * wins, and an id missing from a list gives null. Monster and monster-set data are searched
 * separately, so id 7 found among monsters is still absent from sets.
 */
using Xunit;

public class MonsterManagerTests
{
    [Fact]
    public void LookUpsTakeTheFirstMatchAndNullForUnknown()
    {
        MonsterManager.GetInst().Destroy();
        MonsterManager manager = MonsterManager.GetInst();
        MonsterManager.MonsterData first = new MonsterManager.MonsterData { m_iId = 7, m_strShowName = "first" };
        manager.m_lMonsterDataList.Add(first);
        manager.m_lMonsterDataList.Add(new MonsterManager.MonsterData { m_iId = 7, m_strShowName = "second" });
        manager.m_lMonsterSetDataList.Add(new MonsterManager.MonsterSetData { m_iId = 2 });

        Assert.Same(first, manager.GetMonsterData(7));
        Assert.Null(manager.GetMonsterData(8));
        Assert.Equal(2, manager.GetMonsterSetData(2).m_iId);
        Assert.Null(manager.GetMonsterSetData(7));
    }

}

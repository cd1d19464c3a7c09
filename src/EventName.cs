using UnityEngine;
using Sfs2X.Entities.Data;


/// <summary>
/// Members number from 0 in declaration order; reordering shifts values.
/// </summary>
public enum EventName
{
    /// <summary>
    /// 龙石个数
    /// </summary>
    UPDATE_GEM, 
    /// <summary>
    /// 玩家信息
    /// </summary>
    UPDATE_USER_INFO,
    /// <summary>
    /// 更新好友列表
    /// </summary>
    UPDATE_FRIEND_LIST,
    /// <summary>
    /// 道具
    /// </summary>
    UPDATE_ITEM_QUANTITY
}

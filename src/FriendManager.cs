/*
 * Holds the friend list that the steal-egg button loads and the eggs of the friend being visited.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendInfo
{
    public string nickname;
    public string avatar;
}

public class FriendManager : MonoBehaviour
{
    public List<FriendInfo> friends = new List<FriendInfo>();
    public List<JSONObject> EggList = new List<JSONObject>();
    private static FriendManager instance;

    public static FriendManager GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void InitFriend(JSONObject obj)
    {
        friends = obj["data"].list.Select(f => new FriendInfo { nickname = f["nickname"].str, avatar = f["avatar"].str }).ToList();
    }

    /// <summary>The friend after the named one, or null after the last.</summary>
    public FriendInfo GetNextFriendInfo(string nickname)
    {
        int index = friends.FindIndex(f => f.nickname == nickname);
        return index + 1 < friends.Count ? friends[index + 1] : null;
    }

    public void UpdateFriendEggs(JSONObject data)
    {
        EggList = data["eggs"].list;
    }
}

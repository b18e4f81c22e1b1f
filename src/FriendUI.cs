/*
 * The friend list that the steal-egg button opens, one button a friend. Choosing one leaves home
 * and opens StealUI on that friend's farm with their eggs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FriendUI : MonoBehaviour
{
    /// <summary>
    /// These are the button texts made so far. They are reused on every opening, and the list only
    /// grows.
    /// </summary>
    private List<Text> items = new List<Text>();

    private void OnEnable()
    {
        List<FriendInfo> friends = FriendManager.GetInstance().friends;
        // Buttons are added only for friends beyond those already made: with 3 buttons and 5
        // friends, friend3 and friend4 are added.
        for (int i = items.Count; i < friends.Count; i++)
        {
            int index = i;
            Text item = GameCtrl.AddChild<Text>(transform, "friend" + i);
            // The click looks the friend up by index when it is pressed, so it reads the list as
            // it is then, not as it was when the button was made.
            item.gameObject.AddComponent<Button>().onClick.AddListener(() => OnClickFriend(FriendManager.GetInstance().friends[index]));
            items.Add(item);
        }
        for (int i = 0; i < items.Count; i++)
        {
            // Buttons left over from a longer earlier list are hidden and their text cleared, not
            // destroyed.
            items[i].gameObject.SetActive(i < friends.Count);
            items[i].text = i < friends.Count ? friends[i].nickname : "";
        }
    }

    private void OnClickFriend(FriendInfo friend)
    {
        // With isSelfHome false, GameMain.OnClickEgg opens no harvest dialog on the friend's farm.
        GameMain.GetInstance().isSelfHome = false;
        gameObject.SetActive(false);
        StealUI stealUI = GameCtrl.GetInstance().stealEggUI;
        stealUI.gameObject.SetActive(true);
        stealUI.InitInfo(friend);
        // The visited eggs come from the bundled Data/otherEggData file and are then drawn into
        // GameMain's shared egg slots.
        FriendManager.GetInstance().UpdateFriendEggs(new JSONObject(Resources.Load<TextAsset>("Data/otherEggData").text)["data"]);
        GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
    }
}

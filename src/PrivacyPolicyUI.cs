/*
 * Shows bundled privacy policy text with its {gamename} placeholder filled in; the close listener
 * is added on each enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;
    private void OnEnable()
    {
        closeBtns.onClick.AddListener(()=>
        {
            GameCtrl.GetInstance().ClosePrivacyPolicyUI();
        });
        infoText.text= Resources.Load<TextAsset>("Data/privacyPolicy").text.Replace("{gamename}","我是农场主");
    }

    private void OnDisable()
    {
        closeBtns.onClick.RemoveAllListeners();
    }
}

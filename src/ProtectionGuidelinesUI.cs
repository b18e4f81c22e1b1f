/*
 * Shows the protection terms with buttons to accept, exit, or open the user agreement and privacy
 * policy screens. Accepting and exiting both refresh the whole UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProtectionGuidelinesUI : MonoBehaviour
{

    public Button okBtn;
    public Button exitBtn;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn; 

    private void Start()
    {
        okBtn.onClick.AddListener(()=>
        {
            // Acceptance is recorded as isProtocolOK = 1 in PlayerPrefs; the exit path closes the
            // screen without saving it.
            PlayerPrefs.SetInt("isProtocolOK", 1);
            transform.gameObject.SetActive(false);
            GameMain.GetInstance().RefreshAllUI(null, 0);
        });

        exitBtn.onClick.AddListener(()=>
        {
            GameCtrl.GetInstance().CloseProtectionGuidelinesUI();
            GameMain.GetInstance().RefreshAllUI(null, 0);
        });

        userAgreementBtn.onClick.AddListener(()=>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });

        privacyPolicyBtn.onClick.AddListener(()=>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });
    }
}

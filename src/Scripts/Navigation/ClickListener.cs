/*
 * Handlers for UI buttons that forward clicks to the interface, game and ad singletons; Instance
 * points to the most recently awakened listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickListener: MonoBehaviour
{
    public static ClickListener Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void onSettingsClicked()
    {
        InterfaceController.Instance.openSettings();
    }

    public void onNoAdClicked()
    {
    }

    public void onShopClicked()
    {
    }

    public void onSkipClicked()
    {
        // Skipping needs a rewarded video; GameController.instance.skipLevel runs only when
        // AdManager reports the reward.
        AdManager.instance.showRewarded(GameController.instance.skipLevel);
    }

    public void onSettingsCloseClicked()
    {
        InterfaceController.Instance.closeSettings();
    }

    public void onRestorePurchaseClicked()
    {
    }

    public void onPrivacyPolicyClicked()
    {
        Application.OpenURL("https://studio.example/policy.html");
    }

    /// <summary>
    /// Declining goes straight to a restart.
    /// </summary>
    public void onNoThanksClicked()
    {
        onRestartClicked();
    }

    public void onWatchAdClicked()
    {
        AdManager.instance.showRewarded(GameController.instance.continueGame);
    }

    public void onRestartClicked()
    {
        GameController.instance.restartGame();
    }
}

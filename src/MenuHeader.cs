/*
 * Shows or hides the menu header's no-ads and leaderboards buttons according to the build flags
 * and the current ad and in-app state, and handles clicks on them. Awake subscribes to the static
 * purchase and app-config events and refreshes once. Each of those events reruns UpdateHeader, so
 * a purchase or newly downloaded config can hide the no-ads button while the header is on screen.
 * OnDestroy removes exactly the two handlers added in Awake, so the static events keep no
 * reference to a destroyed component. The no-ads button opens a confirm dialog whose "Yes" button
 * starts buying product 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHeader : MonoBehaviour
{
    public MenuOptions menuOptions;
    public Button buttonNoAds;
    public Button buttonLeaderboards;
    public Dialog prefabDialog;

    public void Awake()
    {
        // Make sure GameEngineSingleton doesn't get collected at some point            
        GameEngineSingleton<GameEngine>.Initialize();

        GameEngineInAppPurchase.productPurchasedEvent += OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent += OnAppConfigDownloaded;
        UpdateHeader();
    }

    public void OnAppConfigDownloaded()
    {
        UpdateHeader();
    }

    public void UpdateHeader()
    {
        // The no-ads button is shown only when ads are not disabled for good and in-app offers
        // should be shown. For example, once ads are permanently disabled it stays hidden even if
        // ShouldShowInApps returns true.
        if (GameEngineSingleton<GameEngineAds>.Instance.adsDisabledPermanently || !GameEngineSingleton<GameEngineInAppPurchase>.Instance.ShouldShowInApps())
        {
            buttonNoAds.gameObject.SetActive(false);
        }
        else
        {
            buttonNoAds.gameObject.SetActive(true);
        }

        // The build flags are checked last, so they can override the choice made above within the
        // same call. The leaderboards button is only ever hidden here and never turned back on.
        if (!GameEngine.buildConfiguration.inAppSupported)
        {
            buttonNoAds.gameObject.SetActive(false);
        }

        if (!GameEngine.buildConfiguration.leaderboardsSupported)
        {
            buttonLeaderboards.gameObject.SetActive(false);
        }
    }

    public void OnMenuOptions()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameObject.Find("MenuManager").GetComponent<MenuManager>().ShowMenu(menuOptions);
    }

    public void OnNoAdsClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        Dialog dialog = Instantiate(prefabDialog.gameObject).GetComponent<Dialog>();
        dialog.labelHeader.text = "BECOME A PRO";
        dialog.labelButtonLeft.text = "No";
        dialog.labelButtonRight.text = "Yes";
        dialog.labelTitle.text = "Unlock all rewards immediately";

        // Paid installs get only the unlock line. Every other install type also gets the
        // ad-removal promise.
        if (GameEngineSingleton<GameEngineStorage>.Instance.appFirstInstallType != GameEngineStorage.InstallType.PAID)
        {
            dialog.labelTitle.text += " and remove all Ads permanently";
        }

        dialog.labelText.text = string.Empty;
        // Only the right "Yes" button gets a handler, so "No" just closes the dialog. Closing the
        // dialog is flagged as the left choice.
        dialog.onRightButton = OnPurchase;
        dialog.initialSelectedGameObject = dialog.panelButtonRight;
        dialog.onCloseIsLeft = true;

        GameObject.Find("MenuManager").GetComponent<MenuManager>().PushMenu(dialog);
    }

    public void OnPurchase()
    {
        // Requests the product at index 0. The header then updates through OnProductPurchased when
        // the purchase event fires.
        GameEngineSingleton<GameEngineInAppPurchase>.Instance.PurchaseProduct(0);
    }

    public void OnGameCenterClicked()
    {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        GameEngineSingleton<GameEngineGameCenter>.Instance.ShowLeaderboards();
    }

    public void OnDestroy()
    {
        GameEngineInAppPurchase.productPurchasedEvent -= OnProductPurchased;
        GameEngineAppConfig.appConfigDownloadedEvent -= OnAppConfigDownloaded;
    }

    public void OnProductPurchased(string productId)
    {
        UpdateHeader();
    }
}

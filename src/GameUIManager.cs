/*
 * Drives the game UI between screen states. SetState switches among World, Purchase, Game and
 * VIPPopup. It toggles lobby buttons, the navigation bar, the VIP button, the gallery and the
 * decorations panel, records the state being left, raises GameSceneChanged, and shortly afterwards
 * re-evaluates the tile selector, back button and decorations panel from CurrentState. Back
 * buttons and the Escape key go through OnBackClicked. Completing a base level plays a timed
 * celebration and then re-enters Game state for decorations.
 */
using System;
using System.Collections;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Game.Scripts.UI;
using Assets.Scripts;
using Assets.Scripts.UI;
using ColorGarden;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using MideRel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649
public class GameUIManager : MonoSingleton<GameUIManager>
{
    /// <summary>
    /// Written only by SetState, after its per-state switch, so code inside that switch still sees
    /// the previous state.
    /// </summary>
    public ScreenStates CurrentState { get; private set; }

    [Header("Friends")]
    [SerializeField] private RectTransform _toolbar;

    [SerializeField] private Button[] _backButtons;
    [SerializeField] private Button _vipButton; 

    [SerializeField] private GameObject _vipPanel;

    [SerializeField] private UIAppearance _tileSelectorAppearance;
    [SerializeField] private UIAppearance _backButtonAppearance;
    [SerializeField] private UIAppearance _vipButtonAppearance;

    [SerializeField] private GameObject _levelCompletedStroke;

    [SerializeField] private UIAppearance _levelUpTextAppearance;
    [SerializeField] private UIAppearance _decorationsPanelAppearance;
    [SerializeField] private TextMeshProUGUI _addDecorationLabel;
    [SerializeField] private UIAppearance _purchaseCompletedAppearance;
    [SerializeField] private UIAppearance _purchaseFailedAppearance;

    [SerializeField] private GalleryUI _levelsGrid;
    [SerializeField] private Material _gradient;

    [SerializeField] private GameObject _shareButton;
    [SerializeField] private TopPanel _topPanel;

    [SerializeField] private WorldNavigationBar _worldNavigationBar;
    
    [Header("Configurations")] 
    [SerializeField] private float _levelCelebrationDuration = 2.3f;

    [SerializeField] private Color _gradientNormal;
    [SerializeField] private Color _gradientlevelCompleted;
    [SerializeField] private Color _gradientVIP;
    [SerializeField] private Color _gradientReward;

    [SerializeField] private Color _gradientNoPlays;
    
    [Header("Pop ups")] [SerializeField] private SettingsPopup _settingsPopup;

    /// <summary>
    /// Raised by SetState after CurrentState has been updated, carrying the new state.
    /// </summary>
    public event Action<ScreenStates> GameSceneChanged;
    public event Action LevelsGridOpened;
    public static event Action<string> VIPPopupOpened;
    
    public bool IsGallery => _worldNavigationBar.IsGallery;

    /// <summary>
    /// Set by SetState to the state being left. The VIPPopup back path restores it, so closing the
    /// popup returns to the screen it was opened from.
    /// </summary>
    private ScreenStates _prevState;

    private void Start()
    {
        // Starts with the selector, back button and decorations panel hidden. DelayedShowGameUI
        // shows them later, depending on the state.
        _tileSelectorAppearance.Show(false, false);
        _backButtonAppearance.Show(false, false);
        _decorationsPanelAppearance.Show(false, false);
        _levelUpTextAppearance.gameObject.SetActive(false);

        GameLogic.instance.BaseLevelCompleted += OnBaseLevelCompleted;
        GameLogic.instance.DecorationsCompleted += OnDecorationsCompleted;
        
        // These are static events that outlive this object, which is why InternalOnDestroy
        // unsubscribes from them.
        LobbyButtons.GalleryClicked += OpenLevelsGrid;
        LobbyButtons.SettingsClicked += HandleSettingsClicked;
        ShareButton.DidShare += OnDidShare;
        
        SetGradientBottomColor(_gradientNormal);

        _vipButton.onClick.AddListener(OnVipButton);

        if (PlayerProgression.FirstLaunch)
        {
            _prevState = ScreenStates.Game;
        }

        _prevState = ScreenStates.World;

        updateAllStars();
        _worldNavigationBar.NavigationButtonClicked += HandleOnNavigationButtonClicked;
    }

    private void HandleSettingsClicked()
    {
        // Acts as a toggle: a click while the popup is open closes it instead of reopening it.
        if (_settingsPopup.IsActive)
        {
            _settingsPopup.Close();
            return;
        }
        
        _settingsPopup.IsActive = true;
    }

    private void HandleOnNavigationButtonClicked(bool isGallery, NavigationButtonSign navigationButtonSign)
    {
        GameLogic.instance.NavigateWorld(navigationButtonSign);
        _levelsGrid.ShowPanel(isGallery);
    }
    
    public void OpenVIPPopupByTrigger(string triggeredBy)
    {
        OpenVIPPopup(triggeredBy, false);
    }
    private void OnVipButton()
    {
        OpenVIPPopup("VIP Button", false);
    }

    public void OpenVIPPopup(string triggeredBy, bool isPushed = true)
    {
        _worldNavigationBar.IsVisibleNavBar = false;
        _vipPanel.SetActive(true);
        
        // SetState records the current screen in _prevState. In VIPPopup state it also hides the
        // currency bar, which the back path shows again.
        SetState(ScreenStates.VIPPopup, false);
        
        SharedUi.instance.ShowLobbyButtons(false);

        SetGradientBottomColor(_gradientVIP);

        // isPushed is false for the button and trigger entry points and defaults to true for other
        // callers.
        AnalyticsManager.SendPopupOpenedEvent(triggeredBy, isPushed);
    }

    private void SetGradientBottomColor(Color color)
    {
        // The start color is captured once, so the Lerp runs along a fixed line from it to the
        // target. For example, an eased value of 0.5 gives the midpoint color.
        var currentColor = _gradient.GetColor("_ColorDark");
        // Cancelling the tweens on this object stops an earlier gradient fade from fighting the
        // new one.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, 0, 1, 1).setEaseInOutCubic().setOnUpdate(val =>
        {
            _gradient.SetColor("_ColorDark", Color.Lerp(currentColor, color, val));
        });
    }

    private void OpenLevelsGrid()
    {
        // Opens the gallery without calling SetState, so CurrentState is unchanged. When the
        // gallery is opened from the lobby, that state is World, whose back case closes the
        // gallery.
        _levelsGrid.ShowPanel(true);
        SharedUi.instance.ShowLobbyButtons(false);
        AnimationUtils.SafeInvoke(LevelsGridOpened);
        _worldNavigationBar.IsGallery = true;
        GameResourcesController.instance.HandleLockedMap();
    }

    private void OnBackClicked()
    {
        // Each state has its own back behaviour, and a state with no case here does nothing on
        // back. Game and Purchase both return to the current world and offer an interstitial, and
        // only Game also checks the rate-us popup.
        switch (CurrentState)
        {
            case ScreenStates.Game:
                _levelCompletedStroke.SetActive(false);
                _decorationsPanelAppearance.Show(false);
                GameLogic.instance.BackToCurrentWorld();
                ShowInterstitial();
                TryToOpenRateUsPopup();
                break;
            case ScreenStates.Purchase:
                _levelCompletedStroke.SetActive(false);
                _decorationsPanelAppearance.Show(false);
                GameLogic.instance.BackToCurrentWorld();
                ShowInterstitial();
                break;
            case ScreenStates.World:
                _worldNavigationBar.IsGallery = false;
                _levelsGrid.ShowPanel(false);
                GameResourcesController.instance.HandleLockedMap();
                SharedUi.instance.ShowLobbyButtons(true);
                break;
            case ScreenStates.VIPPopup:
                _worldNavigationBar.IsVisibleNavBar = true;
                _vipPanel.SetActive(false);
                AnalyticsManager.SendPopupClosedEvent();
                // Restores the screen that was current when the popup opened. This SetState call
                // then overwrites _prevState with VIPPopup.
                SetState(_prevState, true);
                GameResourcesController.instance.ShowCurrencyBar(true);
                break;
        }
    }

    public void TryToOpenRateUsPopup()
    {
        // The popup is shown only when GameManager asks for it, and its status is saved right
        // after showing it.
        if (GameManager.instance.NeedToShowRateUsPopup())
        {
            _settingsPopup.ShowRateUsPopup();
            GameManager.instance.SaveRateUsStatus();
        }
    }

    private void ShowInterstitial()
    {
        // No interstitial without an ad manager or for VIP subscribers. Otherwise one is requested
        // only from 9 collected stars upward, since the check is starCount > 8.
        if (IronSourceManager.instance == null || 
            GameManager.instance.IsVIPSubscribed){ return; }
        
        int starCount = GameManager.instance.StarsCollected;

        if (starCount > 8)
        {
            IronSourceManager.instance.ShowInterstitial();
        }
    }

    //SHARE BUTTON
    public void SetShareButtonVisibility()
    {
        StartCoroutine(DelayedSetShareVisibility());
    }

    IEnumerator DelayedSetShareVisibility()
    {
        // After a 0.3 s real-time wait, the share button is shown only if the current level has
        // not been shared yet.
        yield return new WaitForSecondsRealtime(0.3f);

        var didShare = GameLogic.instance.GameModel.CurrentLevelState.DidShare;
        _shareButton.SetActive(!didShare);

        print($" Did share? {didShare} For level {GameLogic.instance.GameModel.CurrentLevelState}");
    }

    private void OnDidShare()
    {
        // Marks the level as shared and saves progress. It then re-runs the delayed check, which
        // hides the share button.
        GameLogic.instance.GameModel.CurrentLevelState.DidShare = true;
        PlayerProgression.SavePlayerProgress();
        SetShareButtonVisibility();
    }

    //NOTIFY PURCHASE
    public void NotifyPurchase(bool success)
    {
        StartCoroutine(PurchaseNotification(success));
    }

    IEnumerator PurchaseNotification(bool success)
    {
        // Shows the success or failure banner for 2.6 s, plays its hide animation, and deactivates
        // it 1 s later. The real-time waits keep this timing even while timeScale is 0.
        var appearanceObj = success ? _purchaseCompletedAppearance : _purchaseFailedAppearance;

        appearanceObj.gameObject.SetActive(true);

        appearanceObj.Show(true);
        yield return new WaitForSecondsRealtime(2.6f);
        appearanceObj.Show(false);
        yield return new WaitForSecondsRealtime(1.0f);
        appearanceObj.gameObject.SetActive(false);
    }


    private void Update()
    {
        // Unity also reports the Android back button as Escape. Both are ignored while the
        // tutorial runs.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Tutorial.instance.IsInTutorial)
            {
                OnBackClicked();
            }
        }
    }

    public void SetState(ScreenStates state, bool showTilesToolbar = true)
    {
        bool gameSceneLoaded = false;
        // Overwritten on every call, even when state equals CurrentState.
        _prevState = CurrentState;

        _topPanel.SetState(state);
        switch (state)
        {
            case ScreenStates.World:
                SharedUi.instance.ShowLobbyButtons(true);
                SetGradientBottomColor(_gradientNormal);
                _vipButtonAppearance.Show(!GameManager.instance.IsVIPSubscribed);
                _worldNavigationBar.IsVisibleNavBar = true;
                _levelsGrid.ShowPanel(false);
                _worldNavigationBar.IsGallery = false;
                PlayerProgression.SavePlayerProgress();
                break;
            case ScreenStates.Purchase:
                ShowDecorationsPanel(true);
                SharedUi.instance.ShowLobbyButtons(false);
                gameSceneLoaded = true;
                SetGradientBottomColor(_gradientNormal);
                _vipButtonAppearance.Show(false);
                _worldNavigationBar.IsVisibleNavBar = false;
                
                if (_worldNavigationBar.IsGallery)
                {
                    _levelsGrid.ShowPanel(false);
                }
                _worldNavigationBar.IsGallery = false;
                ShowToolbarPanel(false);
                SetShareButtonVisibility();
                break;
            case ScreenStates.Game:
                ShowDecorationsPanel(false);
                SharedUi.instance.ShowLobbyButtons(false);
                gameSceneLoaded = true;
                SetGradientBottomColor(_gradientNormal);
                _vipButtonAppearance.Show(false);
                _worldNavigationBar.IsVisibleNavBar = false;
                _levelsGrid.ShowPanel(false);
                _worldNavigationBar.IsGallery = false;
                break;
            case ScreenStates.VIPPopup:
                GameResourcesController.instance.ShowCurrencyBar(false);
                break;
        }

        // Set after the switch, so GameSceneChanged listeners and the delayed coroutine see the
        // new state.
        CurrentState = state;

        AnimationUtils.SafeInvoke(GameSceneChanged, state);

        // Each call starts a new coroutine and earlier ones keep running. Each one reads
        // CurrentState after its wait, so the most recent state decides the result.
        StartCoroutine(DelayedShowGameUI(gameSceneLoaded, showTilesToolbar));
    }

    public void ShowBackButton(bool show, bool useAppearanceAnimation = true)
    {
        if (useAppearanceAnimation)
        {
            _backButtonAppearance.Show(show);
        }
        else
        {
            _backButtonAppearance.gameObject.SetActive(show);
        }
        
    }

    private IEnumerator DelayedShowGameUI(bool gameUIvisibility, bool toolbarVisibility)
    {
        yield return new WaitForSecondsRealtime(0.1f);
        // Example: in Purchase the selector and back button are shown and the decorations panel is
        // requested. In World the back button hides. In VIPPopup the selector hides while the back
        // button shows.
        _tileSelectorAppearance.Show(CurrentState == ScreenStates.Game || CurrentState == ScreenStates.Purchase);
        _backButtonAppearance.Show(CurrentState!=ScreenStates.World);
        ShowDecorationsPanel(CurrentState == ScreenStates.Purchase);
        _levelUpTextAppearance.Show(false);
    }

    private void OnBaseLevelCompleted()
    {
        // After the base level, the gradient takes the completed color, the selector hides and the
        // celebration plays. StartDecorationLevel then runs once the celebration ends.
        SetGradientBottomColor(_gradientlevelCompleted);
        _tileSelectorAppearance.Show(false);
        StartCoroutine(TransitionToDecorationCelebration());
    }


    public void ShowDecorationsPanel(bool show)
    {
        // Does nothing during the tutorial. When the level qualifies for sharing,
        // TryToShowOnlyShareButton shows the panel itself, so the panel is shown whatever show is.
        if (Tutorial.instance.IsInTutorial)
        {
            return;
        }

        if (TryToShowOnlyShareButton())
        {
            return;
        }

        _addDecorationLabel.text = "Add decorations";

        _decorationsPanelAppearance.Show(show);
    }
    
    [ContextMenu("DO")]
    public void Do()
    {
        // Context-menu helper. It moves the last paid-coin accumulation date back 2 hours, logs
        // the new date and saves progress.
        PlayerProgressData playerProgress = PlayerProgression.GetPlayerProgress();

        playerProgress.GameWealth.PaidCoins.LastAccumulationCoinsDate -= TimeSpan.FromHours(2);

        Debug.LogError(playerProgress.GameWealth.PaidCoins.LastAccumulationCoinsDate);
        PlayerProgression.SavePlayerProgress();
    }

    private bool TryToShowOnlyShareButton()
    {
        // Qualifies when a level state exists, it has not been shared, the screen is not World,
        // the level has 2 or more stars (EarnedStars > 1) and no tutorial is running.
        if (GameLogic.instance.GameModel.CurrentLevelState != null &&
            GameLogic.instance.GameModel.CurrentLevelState.DidShare == false &&
            CurrentState != ScreenStates.World &&
            GameLogic.instance.GameModel.CurrentLevelState.EarnedStars > 1 &&
            Tutorial.instance.IsInTutorial == false)
        {
            SetShareButtonVisibility();
            // At 3 stars the label is blanked, and at 2 stars it reads Add decorations.
            if (GameLogic.instance.GameModel.CurrentLevelState.EarnedStars == 3)
            {
                _addDecorationLabel.text = String.Empty;
            }
            else
            {
                _addDecorationLabel.text = "Add decorations";
            }

            _decorationsPanelAppearance.Show(true);

            return true;
        }

        return false;
    }

    public void ShowToolbarPanel(bool show)
    {
        _tileSelectorAppearance.Show(show);
    }

    private void OnDecorationsCompleted()
    {
        _decorationsPanelAppearance.Show(false);
        // Unlike the base-level path, this celebration is not followed by StartDecorationLevel.
        TryToShowOnlyShareButton();
        _tileSelectorAppearance.Show(false);
        StartCoroutine(LevelCompletedCelebration());
    }

    public void UpdateTopPanelStars(int count, float progression, bool animate = false)
    {
        _topPanel.AddStars(count, animate);
        UpdateTopPanelStarProgression(progression);
    }

    public void UpdateTopPanelStarProgression(float progression)
    {
        _topPanel.setStarsProgress(progression);
    }

    public void updateAllStars()
    {
        GameResourcesController.instance.SetStars(PlayerProgression.GetPlayerProgress().StarsCollected);
    }

    private IEnumerator TransitionToDecorationCelebration()
    {
        // Yielding the nested IEnumerator runs the whole celebration before the decoration level
        // starts.
        yield return LevelCompletedCelebration();
        StartDecorationLevel();
    }

    private IEnumerator LevelCompletedCelebration()
    {
        // The stroke pops from 0.8 to full scale in 0.4 s and holds for _levelCelebrationDuration
        // (2.3 s by default). It then shrinks back over 0.3 s and is hidden after a further 0.4 s.
        // WaitForSeconds uses scaled time, so this stalls while timeScale is 0.
        _levelUpTextAppearance.gameObject.SetActive(true);
        _levelUpTextAppearance.Show(true);
        _levelCompletedStroke.transform.localScale = Vector3.one * .8f;
        _levelCompletedStroke.SetActive(true);
        LeanTween.scale(_levelCompletedStroke, Vector3.one, .4f).setEaseOutCirc();
        yield return new WaitForSeconds(_levelCelebrationDuration);
        LeanTween.scale(_levelCompletedStroke, Vector3.one * .8f, .3f).setEaseInCirc();
        yield return new WaitForSeconds(.4f);

        _levelCompletedStroke.SetActive(false);
    }

    private void StartDecorationLevel()
    {
        // If the player went back to World during the celebration, the decoration level is not
        // started.
        if (CurrentState == ScreenStates.World)
        {
            return;
        }

        SetState(ScreenStates.Game);
        GameLogic.instance.RebindGameTileSelector();
    }

    public void ActivateBackButton()
    {
        OnBackClicked();
    }

    protected override void InternalInit()
    {
        foreach (var button in _backButtons)
        {
            // Null entries in _backButtons are skipped here and in DisableBackButtons and
            // EnableBackButtons.
            if (button != null)
            {
                button.onClick.AddListener(OnBackClicked);
            }
        }
    }

    protected override void InternalOnDestroy()    
    {
        LobbyButtons.GalleryClicked -= OpenLevelsGrid;
        LobbyButtons.SettingsClicked -= HandleSettingsClicked;
        ShareButton.DidShare -= OnDidShare;
    }

    public bool IsVisibleWorldNavBar { 
        get => _worldNavigationBar.IsVisibleNavBar; 
        set => _worldNavigationBar.IsVisibleNavBar = value;
    }
    public string WorldNavBarTitle { get => _worldNavigationBar.WorldTitle; set => _worldNavigationBar.WorldTitle = value;}

    public void DisableBackButtons()
    {
        foreach (var backButton in _backButtons)
        {
            if (backButton != null)
            {
                // Only interactable changes, so the buttons stay visible but ignore clicks.
                backButton.interactable = false;
            }
        }
    }
    public void EnableBackButtons()
    {
        foreach (var backButton in _backButtons)
        {
            if (backButton != null)
            {
                backButton.interactable = true;
            }
        }
    }
}

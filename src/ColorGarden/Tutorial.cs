/*
 * Drives the first-play tutorial as a fixed sequence of steps, each showing a pointing hand and
 * partly unblocking the UI. A step advances either when the player presses the tutorial button for
 * the current step or when a game event fires, such as reaching a star prize, clicking a block or
 * leaving the game screen. Every route ends in ActivateTutorialStep, which hides that step's hand,
 * performs its actions and moves the step counter forward by one. Hand objects register themselves
 * by step type, and a separate hint loop keeps a free hand pointing at the first uncompleted tile
 * button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Assets.Scripts.Utils;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;

namespace ColorGarden
{
    public class Tutorial : MonoSingleton<Tutorial>
    {
        
        #region ctor

        public Tutorial()
        {
            // The list fixes the order that PressedTutorialStep checks against; the step counter
            // indexes its positions.
            _handDic = new Dictionary<TutorialStepType, TutorialTipHand>();
            
            _orderOfSteps = new List<TutorialStepType>()
            {
                TutorialStepType.ChooseBlock,
                TutorialStepType.FinishFirstStar,
                TutorialStepType.ChooseDecoration,
                TutorialStepType.PaintDecoration,
                TutorialStepType.FinishAllStars,
                TutorialStepType.ExitLevel,
                TutorialStepType.Gallery,
                TutorialStepType.LevelSelect,
                TutorialStepType.FreeHand
            };
        }

        #endregion

        #region Public Methods

        public void RegisterTipHand( TutorialStepType type, TutorialTipHand hand )
        {
            // A later registration for the same type replaces the earlier hand.
            _handDic[type] = hand;
        }

        public void PressedTutorialStep( TutorialStepType type, TutorialButton button )
        {
            // Presses out of order are ignored, so only the button for the current step advances
            // the tutorial and is deactivated.
            if( _orderOfSteps[_stepIndex] == type )
            {
                ActivateTutorialStep( type );
                button.Deactivate();
            }
        }
        
        public void InitializeTutorial()
        {
            PlayerProgressData progress = PlayerProgression.GetPlayerProgress();

            // The tutorial starts only when the saved progress says it has not been done;
            // otherwise the blocker is removed and play is free.
            if( !progress.DidTurorial )
            {
                StartTutorial();
                GameManager.instance.TutorialFinished();
            }
            else
            {
                MainUI.instance.TutorialBlocker.SetBlockerOff();
            }
        }

        #endregion
        
        #region Private Methods

        private void StartTutorial()
        {
            // Opens the first step with only the first blocker on and the ChooseBlock hand shown;
            // the back button stays hidden until FinishAllStars.
            IsInTutorial   = true;
            gameObject.SetActive(true);
            MainUI.instance.TutorialBlocker.SetFirstBlockerOn();
            MainUI.instance.TutorialBlocker.TurnMessageOff();
            TutorialTipHand hand = _handDic[TutorialStepType.ChooseBlock];
            hand.SetTipActive(true);
            GameUIManager.instance.ShowBackButton( false , false );
        }

        private void FinishTutorial()
        {
            IsInTutorial   = false;
            
            MainUI.instance.TutorialBlocker.SetBlockerOff();
            GameManager.instance.TutorialFinished();
            
            // Also ends the uncompleted-tile hint loop and any panning check still running.
            StopAllCoroutines();
        }

        private void ActivateTutorialStep( TutorialStepType type )
        {
            // The counter increments once at the end whatever type is passed, so game-event
            // callbacks must arrive in the list's order for later button presses to match.
            TurnHandTipOff( type );
            
            switch( type )
            {
                case TutorialStepType.Gallery:
                    LobbyButtons.GalleryClicked.Invoke();
                    _handDic[TutorialStepType.LevelSelect].SetTipActive( true );
                    break;

                case TutorialStepType.LevelSelect:
                    // Final step: jumps to the tile at (3, 1) and closes the tutorial.
                    GameResourcesController.instance.TryGoToTile( new Vector2Int(3, 1), false );
                    _handDic[TutorialStepType.ChooseBlock].SetTipActive( true );
                    FinishTutorial();
                    break;

                case TutorialStepType.ChooseBlock:
                    // Starts play for step one: selects block 1, waits for the first star and for
                    // a block press, and hides the next hand once the player pans; an earlier
                    // panning check is stopped first so only one runs.
                    MainUI.instance.TutorialBlocker.SetSecondBlockerOn();
                    _handDic[TutorialStepType.FinishFirstStar].SetTipActive( true );
                    GameTileSelector.instance.PressBlockWithId( 1 );
                    GameLogic.StarsPrizeReached += OnFirstStarCallback;
                    BlockManager.instance.BlockPointerDown += OnBlockClicked;
                    if( _panningRoutineCheck != null )
                    {
                        StopCoroutine( _panningRoutineCheck );
                    }
                    _panningRoutineCheck = StartCoroutine( CheckPanningRoutine( () =>
                    { _handDic[TutorialStepType.FinishFirstStar].SetTipActive( false ); } ) );
                    break;
                
                case TutorialStepType.FinishFirstStar:
                    MainUI.instance.TutorialBlocker.TurnMessageOff();
                    MainUI.instance.TutorialBlocker.SetFirstBlockerOn();
                    // Ends earlier panning checks and hint loops before the delayed hint.
                    StopAllCoroutines();
                    // Example: ChooseBlock moved the counter from 0 to 1 and this step moves it to
                    // 2, so after four seconds the entry is ChooseDecoration and the hint appears;
                    // if the counter has moved on by then, nothing is shown.
                    PromiseUtils.WaitFor( this, 4 ).Then( () =>
                    {
                        if( _orderOfSteps[_stepIndex] == TutorialStepType.ChooseDecoration )
                        {
                            _handDic[TutorialStepType.ChooseDecoration].SetTipActive( true );
                            StartCoroutine( LookForUncompletedTiles() );
                        }
                    } );
                    break;

                case TutorialStepType.ChooseDecoration:
                    // Selects block 176, then listens for the next star and for leaving the game
                    // screen, which ends the level part of the tutorial.
                    GameTileSelector.instance.PressBlockWithId( 176 );
                    MainUI.instance.TutorialBlocker.SetThirdBlockerOn();
                    GameLogic.StarsPrizeReached += OnSecondStarCallback; 
                    _handDic[TutorialStepType.PaintDecoration].SetTipActive( true );
                    GameUIManager.instance.GameSceneChanged += OnGameScreenChanges;
                    StartCoroutine( CheckPanningRoutine( () =>
                    { _handDic[TutorialStepType.PaintDecoration].SetTipActive( false ); } ) );
                    break;
                
                case TutorialStepType.PaintDecoration:
                    _handDic[TutorialStepType.PaintDecoration].SetTipActive( false );
                    break;
                
                case TutorialStepType.FinishAllStars:
                    // All stars reached: points at the exit and shows the back button again.
                    _handDic[TutorialStepType.ExitLevel].SetTipActive( true );
                    GameUIManager.instance.ShowBackButton( true , false );
                    break;
                
                case TutorialStepType.ExitLevel:
                    // Reached from the screen-change callback; points at the gallery and restores
                    // the first blocker.
                    TutorialTipHand hand = _handDic[TutorialStepType.Gallery];
                    GameManager.instance.TutorialFinished();
                    hand.SetTipActive( true );
                    MainUI.instance.TutorialBlocker.SetFirstBlockerOn();
                    break;
            }
            
            _stepIndex++;
        }
        
        /// <summary>
        /// Polls once per frame until the panner reports panning, then runs the action once.
        /// </summary>
        IEnumerator CheckPanningRoutine( Action onIsPanning )
        {
            while( !Panner.IsPanning )
            {
                yield return null;
            }
            onIsPanning.Invoke();
        }

        private void OnGameScreenChanges( ScreenStates states )
        {
            // Leaving the game screen removes every remaining star and screen subscription before
            // moving to the exit step, so a late star cannot trigger a level step afterwards.
            GameUIManager.instance.GameSceneChanged -= OnGameScreenChanges;
            GameLogic.StarsPrizeReached -= OnSecondStarCallback;
            GameLogic.StarsPrizeReached -= OnThirdStarCallback;
            MainUI.instance.TutorialBlocker.SetBlockerOff();
            ActivateTutorialStep( TutorialStepType.ExitLevel );
        }
        
        private void TurnHandTipOff( TutorialStepType type )
        {
            // Tolerates step types that have no registered hand.
            if( _handDic.ContainsKey( type ) )
            {
                _handDic[type].SetTipActive( false );
            }
        }

        private void OnFirstStarCallback( int amount, TileBlockView tile )
        {
            GameLogic.StarsPrizeReached -= OnFirstStarCallback;
            ActivateTutorialStep( TutorialStepType.FinishFirstStar );
        }
        
        private void OnSecondStarCallback( int amount, TileBlockView tile )
        {
            // The second star hands over to the third-star handler, so each star moves the
            // tutorial forward exactly one step.
            GameLogic.StarsPrizeReached -= OnSecondStarCallback;
            GameLogic.StarsPrizeReached += OnThirdStarCallback;
            ActivateTutorialStep( TutorialStepType.PaintDecoration );
        }
        
        private void OnThirdStarCallback( int amount, TileBlockView tile )
        {
            GameLogic.StarsPrizeReached -= OnThirdStarCallback;
            ActivateTutorialStep( TutorialStepType.FinishAllStars );
        }

        private void OnBlockClicked( DraggableObject unused )
        {
            // The first block press after ChooseBlock hides the star hand and starts the tile hint
            // loop; the handler removes itself, so later presses do nothing here.
            BlockManager.instance.BlockPointerDown -= OnBlockClicked;
            TurnHandTipOff( TutorialStepType.FinishFirstStar );
            StartCoroutine( LookForUncompletedTiles() );
        }

        #endregion
        
        #region Methods

        protected override void InternalInit()
        {
            // Hidden until StartTutorial activates it.
            gameObject.SetActive(false);
        }

        protected override void InternalOnDestroy()
        {
            
        }

        IEnumerator LookForUncompletedTiles()
        {
            // Each search waits two real-time seconds, so while no tile qualifies the search
            // repeats every two seconds.
            yield return new WaitForSecondsRealtime( 2 );
            List<TileButton> buttons = GameTileSelector.instance.GetTileButtons();
            
            // With no tile buttons the hint is hidden and the search stops for good.
            if( buttons == null || buttons.Count == 0 )
            {
                _handDic[TutorialStepType.FreeHand].SetTipActive( false );
                yield break;
            }

            TileButton button = buttons.FirstOrDefault( b => !b.IsCompleted );
            
            // If no tile is uncompleted, or the first one is inactive or already selected, the
            // hint is hidden and a new search is queued.
            if( button == null || !button.isActiveAndEnabled || button.IsSelected )
            {
                _handDic[TutorialStepType.FreeHand].SetTipActive( false );
                StartCoroutine( LookForUncompletedTiles() );
                yield break;
            }
            
            // The hand is parented to the button, centred on it, then raised by 4% of the screen
            // height, e.g. 76.8 units on a 1920-pixel-high screen.
            _handDic[TutorialStepType.FreeHand].transform.SetParent( button.transform );
            _handDic[TutorialStepType.FreeHand].transform.localPosition = Vector3.zero;
            _handDic[TutorialStepType.FreeHand].transform.position += Screen.height * 0.04f * Vector3.up;
            _handDic[TutorialStepType.FreeHand].SetTipActive( true );
            // The click handler moves the hint on to the next uncompleted tile.
            button.Clicked += OnHintedButtonClicked;
        }

        private void OnHintedButtonClicked( TileButton button )
        {
            button.Clicked -= OnHintedButtonClicked;
            // Returns the hand to the tutorial object before the next search parents it to another
            // button.
            _handDic[TutorialStepType.FreeHand].transform.SetParent( transform );
            _handDic[TutorialStepType.FreeHand].SetTipActive( false );
            
            RetriggerUncompletedHint();
        }
        
        private void RetriggerUncompletedHint()
        {
            // Stopping first keeps only one search running.
            StopAllCoroutines();
            StartCoroutine( LookForUncompletedTiles() );
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// True from StartTutorial until FinishTutorial.
        /// </summary>
        public bool IsInTutorial { get; private set; }

        #endregion
        
        #region Variable

        
        private Dictionary<TutorialStepType, TutorialTipHand>
            _handDic;

        private List<TutorialStepType> _orderOfSteps;
        /// <summary>
        /// Index into _orderOfSteps of the next expected step; starts at 0.
        /// </summary>
        private int                    _stepIndex;
        /// <summary>
        /// Handle to the ChooseBlock panning check so a repeated ChooseBlock can stop it.
        /// </summary>
        private Coroutine _panningRoutineCheck;
        #endregion

       

    }
}

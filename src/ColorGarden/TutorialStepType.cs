namespace ColorGarden
{
    /// <summary>
    /// Order of the tutorial steps.
    /// </summary>
    public enum TutorialStepType
    {
        Gallery,
        LevelSelect,
        ChooseBlock,
        FinishFirstStar,
        ChooseDecoration,
        PaintDecoration,
        FinishAllStars,
        ExitLevel,
        FreeHand
    }
}

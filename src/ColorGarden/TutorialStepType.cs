/*
 * Names the tutorial steps, from the gallery through level play to free-hand painting.
 */
namespace ColorGarden
{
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

/// <summary>
/// Holds the stage chosen for the current run.
/// </summary>
public static class Singletone
{
    public enum Stages
    {
        LivingRoom,
        Kitchen,
        KitchenTestScene,
        Junkyard,
    }

    public static Stages SelectedStage;
}

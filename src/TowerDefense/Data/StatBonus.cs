namespace TowerDefense.Data
{
    public class StatBonus
    {
    }

    public enum TrainingState
    {
        IDLE,
        TRAINING,
        COMPLETETRAINING
    }
}
